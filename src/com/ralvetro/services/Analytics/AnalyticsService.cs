/*
 * Sends Unity Analytics custom events. The shared dictionary is never filled here, so events carry
 * no parameters. One login event name is sent at most once per install. ReportScore buckets scores
 * upward to multiples of ten.
 */
using System.Collections.Generic;


namespace com.ralvetro.services.Analytics
{
    public static class AnalyticsService
    {

        private static Dictionary<string, object> dict = new Dictionary<string, object>();

        private const string KEY_FB_LOGIN = "keyFBLogIn";

        public static void Report(string eventName)
        {
            // Only this exact name is rerouted to the once-only path.
            if (eventName == "Facebook_Logged_In")
                SendFacebookLoggedInEvent();
            else
                UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
        }

        private static void SendFacebookLoggedInEvent()
        {
            // The PlayerPrefs key records that the event was sent, so repeats are dropped.
            if (UnityEngine.PlayerPrefs.HasKey(KEY_FB_LOGIN))
                return;
            UnityEngine.PlayerPrefs.SetInt(KEY_FB_LOGIN, 1);
            UnityEngine.Analytics.Analytics.CustomEvent("Facebook_Logged_In", dict);
        }

		public static void ReportScore(int score)
        {
            // Rounds up to the next multiple of ten: 23 gives 30, and a score already a multiple
            // moves a full step, so 30 gives 40.
            score = 10 - (score % 10) + score;
            string eventName = "Score_" + score.ToString();
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
        }
    }
}
