/*
 * Acts on AdExpert's pending flags when the gameplay scene starts. Depending on those flags it
 * toggles the context menu's revival buttons, plays the revival video or plays an interstitial.
 * After a shown ad it clears the flags and counters, and it refreshes the buttons when a reward
 * video closes.
 */
using UnityEngine;


using com.ralvetro.services.AdManager;

public class AdServer : MonoBehaviour {

    void Start()
    {
        if (AdExpert.IsPeriodicVideoRevivalPending)
            ContextMenu.Instance.SetButtons(true);
        else {
            ContextMenu.Instance.SetButtons(false);
        }
		// Set by Manage.DoRevive and left uncleared by the revival branch of
		// ShowFullScreenAdIfAppropriate, so it is still set when the scene reloads; flags are
		// cleared even if no video is loaded.
		if (AdExpert.isVideoAdPending) {
            if (AdManager.IsAvailableRewardVideo ())
				AdManager.Show (AdType.RewardVideo, VideoType.REVIVAL_OFFER);
            AdExpert.instance.ResetFlags();
            AdExpert.instance.ResetCounter();
		}
        if (AdExpert.IsInterstitialAdPending)
        {
            AdManager.Show(AdType.Interstitial);
            AdExpert.instance.ResetFlags();
            AdExpert.instance.ResetCounter();
        }
    }

    void OnCloseAd(AdNetwork network, AdType adType)
    {
        if (adType == AdType.RewardVideo)
        {
            // After a reward video closes, buttons stay enabled only if another video is loaded.
            if (AdExpert.IsPeriodicVideoRevivalPending)
                ContextMenu.Instance.SetButtons(AdManager.IsAvailableRewardVideo());
        }
    }

    void OnEnable()
    {
        AdManager.OnCloseAd += OnCloseAd;
    }
    void OnDisable()
    {
        AdManager.OnCloseAd -= OnCloseAd;
    }
}
