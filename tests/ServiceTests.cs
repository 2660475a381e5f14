/*
 * Xunit tests that drive the game through the TestGame and Flow harness and check its revival,
 * rating, sharing, sign-in, permission and analytics behaviour. Each test starts a mode,
 * optionally seeding PlayerPrefs first, then plays to a game over or presses named buttons through
 * TestGame.Run. Results are read from the popup text returned by TestGame.Shown(), from the
 * TestGame.Output log, and from state kept by PlayGamesPlatform, FB and Analytics.
 */
using System;
using System.IO;
using com.ralvetro.services.Analytics;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void ExpertRevivalOfferRevivesFromTheLastScore()
    {
        // The setup callback runs before the mode starts, so the session begins with these saved
        // values in place.
        TestGame.StartInMode("classic", () =>
        {
            PlayerPrefs.SetInt("keyFirstAd", 1);
            PlayerPrefs.SetInt("key_hs", 60);
            PlayerPrefs.SetInt("wow_pop_up_showclassic", 1);
        });
        // Flow.GameOver returns the score the run ended on, and the revived game must resume from
        // exactly that score.
        int score = Flow.GameOver(55);
        Assert.Contains("popup REVIVAL: Resume | Do you want to resume the game?", TestGame.Shown());
        TestGame.Run("press Notification Submit");
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay));
        Assert.Equal(score, ScoreManager.score);
        Assert.Contains("Scene_Revival_Game_Play", Analytics.Events);
        // The game over after a revival offers nothing.
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver, 20));
        // The short wait gives any popup that would follow this game over time to appear before
        // the check.
        TestGame.Run("wait 0.1");
        Assert.DoesNotContain("popup", TestGame.Shown());
        Flow.Reloaded();
        Assert.False(ContextMenu.Instance.priodicRevival.activeSelf);
    }

    [Fact]
    public void CoinRevivalTakes25RubiesAndPlaysOnFromTheLastScore()
    {
        // A balance of 30 leaves 5 after the 25-ruby revival, which is the value checked at the
        // end.
        TestGame.StartInMode("classic", () => PlayerPrefs.SetInt("store_balance_vc", 30));
        int score = Flow.GameOver(12);
        Flow.Reloaded();
        // The popup is opened directly after the reload, not reached through the game over flow.
        Notification.Notify.OpenPopUp("", "", Notification.TYPE.COIN_REVIVAL);
        TestGame.Run("press Notification Submit");
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay));
        Assert.Equal(score, ScoreManager.score);
        Assert.Equal(5, PlayerPrefs.GetInt("store_balance_vc"));
    }

    [Fact]
    public void RatePromptComesOnceAfterThirtyGamesAndOpensTheStorePage()
    {
        // The counter starts at 29, so the single game over below is the thirtieth.
        TestGame.StartInMode("classic", () => PlayerPrefs.SetInt("stat_GamePlayed_reverse", 29));
        Flow.GameOver();
        Assert.Contains("popup RATE: Rate | If you like this game", TestGame.Shown());
        TestGame.Run("press Notification Submit", "wait 0.5");
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=", TestGame.Output.ToString());
        // A second game over after the reload must show no popup, which proves the prompt comes
        // only once.
        Flow.Reloaded();
        Flow.GameOver();
        Assert.DoesNotContain("popup", TestGame.Shown());
    }

    [Fact]
    public void WowPopupOncePerModeSharesTheModesBest()
    {
        // The flat mode's best is 70, so ending on 75 sets a new best.
        TestGame.StartInMode("flat", () => PlayerPrefs.SetInt("key_hs_flat", 70));
        int score = Flow.GameOver(75);
        // The popup stays up through the reload, which saves the new best.
        Flow.Reloaded();
        string shown = TestGame.Shown();
        Assert.Contains("popup WOW: Share | That is wonderful!", shown);
        Assert.Contains("buttonText3: Share", shown);
        Assert.Contains("buttonText1: No", shown);
        TestGame.Run("press Notification Submit", "wait 0.5");
        Assert.Contains("[Facebook] share My best score in Flat mode is " + score + "! | ", TestGame.Output.ToString());
        TestGame.Run("press Notification Submit", "wait 0.5");
        // A score of 60 stays under the new best of 75, and the popup has already been shown for
        // this mode, so nothing appears.
        Flow.GameOver(60);
        Assert.DoesNotContain("popup", TestGame.Shown());
    }

    [Fact]
    public void AchievementsUnlockAtThresholdsAndBestsReachTheLeaderboard()
    {
        TestGame.StartInMode("classic");
        TestGame.Run("press Manage DoPlay");
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay));
        // Starting at 4 means one tap crosses the 5-point threshold, and only that achievement is
        // unlocked.
        ScoreManager.score = 4;
        TestGame.TapInPlace();
        Assert.True(TestGame.WaitFor(() => ScoreManager.score == 5));
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_CLASSIC_5" }, PlayGamesPlatform.Achievements);
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver, 20));
        Flow.Reloaded();
        // After the reload, the final score is the value posted to the classic leaderboard.
        Assert.Equal(ScoreManager.score, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID_CLASSIC"]);
        TestGame.Run("press SocialService ShowLeaderBoard", "press SocialService ShowAchievement", "press SocialService LogOut");
        string output = TestGame.Output.ToString();
        Assert.Contains("[SignIn] leaderboard UI opened\n[SignIn] achievements UI opened\n[SignIn] signed out", output);
        Assert.Equal(1, PlayerPrefs.GetInt("CS_IS_LOGGED_IN"));
    }

    [Theory]
    [InlineData(false, "[SignIn] signed in\n[SignIn] leaderboard UI opened")]
    [InlineData(true, "popup ERROR: Oops! | There was a problem connecting to the network.")]
    public void LeaderboardSignsInFirstWhenSignedOutAndTellsWhenRefused(bool refused, string expected)
    {
        TestGame.StartInMode("classic");
        TestGame.Run("press SocialService LogOut");
        PlayGamesPlatform.refuseSignIn = refused;
        // Mark records the current end of the output, so Since returns only what was logged
        // afterwards and leaves out the logout above. In the refused case the error popup is read
        // from Shown() instead.
        int mark = Flow.Mark();
        TestGame.Run("press SocialService ShowLeaderBoard", "wait 0.5");
        Assert.Contains(expected, Flow.Since(mark) + TestGame.Shown());
    }

    [Theory]
    [InlineData("success", true)]
    [InlineData("fail", false)]
    public void ShareAndInviteReportTheSocialNetworksAnswer(string answer, bool success)
    {
        TestGame.StartInMode("classic");
        // The stub replies with this answer to both calls, and only "success" makes each call
        // report true.
        FB.answer = answer;
        TestGame.Run("press SocialService ShareOnFacebook", "press SocialService InviteOnFacebook");
        Assert.Contains("ShareOnFacebook answered " + success, TestGame.Output.ToString());
        Assert.Contains("InviteOnFacebook answered " + success, TestGame.Output.ToString());
    }

    [Theory]
    [InlineData("granted", true)]
    [InlineData("denied", false)]
    [InlineData("denied_forever", true)]
    public void ScreenshotShareAsksForStorageThenSharesAPng(string answer, bool shared)
    {
        TestGame.StartInMode("classic");
        // The first answer accepts the game's own popup, and the second is the system's reply to
        // the storage request.
        TestGame.Run("press Permission OpenPermissionPopup", "answer accept", "answer " + answer, "wait 0.1");
        string output = TestGame.Output.ToString();
        Assert.Contains("[Permission] request android.permission.WRITE_EXTERNAL_STORAGE", output);
        int share = output.IndexOf("[Share] Try this game! | Download this amazing game and beat my score. | ");
        Assert.Equal(shared, share >= 0);
        // Only the live Permission answers: the one of the previous launch let go of the events.
        Assert.Equal(share, output.LastIndexOf("[Share] "));
        if (shared)
        {
            // The image path is the third " | " field of the share line, and the file must begin
            // with the PNG signature bytes.
            byte[] png = File.ReadAllBytes(output.Substring(share).Split('\n')[0].Split(" | ")[2]);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        }
        else
        {
            Assert.Contains("[Permission] android.permission.WRITE_EXTERNAL_STORAGE denied\n[Dialog] Access Permission", output);
        }
    }

    [Fact]
    public void AnalyticsGetsPlayAndScoreBucketEventsAndTheSocialLoginOnce()
    {
        TestGame.StartInMode("classic");
        Flow.GameOver(23);
        AnalyticsService.Report("Facebook_Logged_In");
        AnalyticsService.Report("Facebook_Logged_In");
        // The score of 23 is reported in the Score_30 bucket, and the login reported twice appears
        // only once.
        Assert.Equal(new[] { "Scene_Game_Play classic", "Score_30", "Facebook_Logged_In" }, Analytics.Events);
    }
}
