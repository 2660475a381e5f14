// Stand-in for the engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): every
// call goes to the active platform, which GooglePlayGames.PlayGamesPlatform.Activate() sets.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// A plain field that stays null until assigned, so every call here throws before then;
        /// Unity's Social.Active returns a default platform until one is set.
        /// </summary>
        public static ISocialPlatform Active;

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}
