// Stand-in for the ad mediation service (com.ralvetro.services.AdManager). Showing an ad prints
// it, then raises the watched event (reward videos) and the closed event. Availability is settable.
using System;

namespace com.ralvetro.services.AdManager
{
    public enum AdType { RewardVideo, Interstitial }

    public enum VideoType { REVIVAL_OFFER, INCENTIVE_BONUS }

    public enum AdNetwork { Primary }

    public static class AdManager
    {
        public static bool rewardVideoAvailable = true;
        public static bool interstitialAvailable = true;

        public static event Action<bool, VideoType> OnWatchedEntireVideo;
        public static event Action<AdNetwork, AdType> OnCloseAd;

        public static bool IsAvailableRewardVideo() { return rewardVideoAvailable; }

        public static bool IsAvailableInterstitial() { return interstitialAvailable; }

        public static void Show(AdType type)
        {
            Show(type, "", VideoType.REVIVAL_OFFER);
        }

        public static void Show(AdType type, VideoType video)
        {
            Show(type, " " + video, video);
        }

        private static void Show(AdType type, string label, VideoType video)
        {
            if ((type == AdType.RewardVideo && !rewardVideoAvailable) || (type == AdType.Interstitial && !interstitialAvailable))
            {
                Console.WriteLine("[Ads] no " + type + " to show");
                return;
            }
            Console.WriteLine("[Ads] shown " + type + label);
            if (type == AdType.RewardVideo && OnWatchedEntireVideo != null)
                OnWatchedEntireVideo(true, video);
            if (OnCloseAd != null)
                OnCloseAd(AdNetwork.Primary, type);
        }

        public static void HideBannerAd()
        {
            Console.WriteLine("[Ads] banner hidden");
        }
    }
}
