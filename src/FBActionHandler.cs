using System;
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using com.ralvetro.services.Analytics;

/// <summary>
/// Shares the player's best score of a mode on the social network and tells how it went.
/// </summary>
public class FBActionHandler : MonoBehaviour
{
    public static FBActionHandler Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShareScoreOnFB(int score, string mode)
    {
        AnalyticsService.Report("Share_Score");
        string title = string.Format(Messages.my_best_score, Localize.Instance.GetTextValue(mode), score);
        FB.ShareLink(
            new Uri("https://fb.me/YOUR_APP_LINK_ID"),
            title,
            Messages.download_this_amazing_game,
            new Uri("https://cdn.example/share/image.png"),
            (IShareResult result) => {
                StartCoroutine(ShowResult(!result.Cancelled && String.IsNullOrEmpty(result.Error)));
            });
    }

    /// <summary>
    /// The answer can come while the popup that asked for the share is still closing, so the
    /// result popup waits until no popup is open.
    /// </summary>
    IEnumerator ShowResult(bool success)
    {
        while (Notification.Notify.isOpened)
        {
            yield return null;
        }
        if (success)
        {
            Notification.Notify.OpenPopUp(Messages.success, Messages.score_shared, Notification.TYPE.SUCCESS);
        }
        else
        {
            Notification.Notify.OpenPopUp(Messages.oops, Messages.there_was_a_problem_connection_to_the_network, Notification.TYPE.ERROR);
        }
    }
}
