/*
 * Asks once for a store rating: after at least 30 games with the review flag unset, it reports an
 * analytics event, sets the flag and opens the rate popup. Rate also sets the flag and opens the
 * store page.
 */
using static Notification;
using UnityEngine;

public class RateApp : MonoBehaviour {

    public const string REVIEW_KEY = "reviewKey";
    public static bool isNeedToShow = false;

    public static void CheckForReviewApp() {

        if (PlayerPrefs.GetInt(REVIEW_KEY) == 0) {
            // The count arrives as a string; int.Parse throws if it is not a whole number.
            int totalGamePlayed = int.Parse(Stat.GetTotalGamePlayed());

            if (totalGamePlayed >= 30) {
                isNeedToShow = true;
                ShowReview();
            }
        }
    }

    public static void ShowReview() {
        com.ralvetro.services.Analytics.AnalyticsService.Report("Rate_Offered");
        PlayerPrefs.SetInt(REVIEW_KEY, 1);
        Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.if_you_like_this_game)), TYPE.RATE);
    }

    public static void Rate() {
        PlayerPrefs.SetInt(REVIEW_KEY, 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralvetro.dropple");
    }
}
