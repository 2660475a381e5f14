// Stand-in for the Google Play Games sign-in service (GooglePlayGames). Sign-in succeeds unless
// refuseSignIn is set; reported scores and achievements are printed and kept for tests.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>The platform and its one local user in one object.</summary>
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static bool refuseSignIn;
        /// <summary>Last score reported per leaderboard id.</summary>
        public static Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static List<string> Achievements = new List<string>();

        public bool authenticated { get; private set; }

        public ILocalUser localUser { get { return this; } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !refuseSignIn;
            Console.WriteLine(authenticated ? "[SignIn] signed in" : "[SignIn] sign-in refused");
            callback(authenticated);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("[SignIn] signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            Console.WriteLine("[SignIn] score " + score + " " + board);
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements.Add(achievementID);
            Console.WriteLine("[SignIn] achievement " + achievementID);
            callback(true);
        }

        public void ShowLeaderboardUI() { Console.WriteLine("[SignIn] leaderboard UI opened"); }

        public void ShowAchievementsUI() { Console.WriteLine("[SignIn] achievements UI opened"); }
    }
}
