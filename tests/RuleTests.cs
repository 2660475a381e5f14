using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// After gamesBefore game overs at 0 and seconds of counted play, a game over at score (or one
    /// more, if the ball lands once on the way) with the mode's best: an expert revival popup, an
    /// interstitial, a periodic revival button, or nothing. Counted seconds add 1.5 to 2.6 s of each
    /// round's own play.
    /// </summary>
    [Theory]
    [InlineData(false, 0, 60f, 0, 60, false, "none")]
    [InlineData(false, 0, 71f, 0, 0, false, "interstitial")]
    [InlineData(true, 0, 60f, 0, 60, true, "none")]
    [InlineData(true, 0, 0f, 60, 54, false, "revival")]
    [InlineData(true, 0, 0f, 60, 52, false, "periodic")]
    [InlineData(true, 2, 27f, 0, 0, false, "interstitial")]
    [InlineData(true, 1, 45f, 0, 0, false, "none")]
    [InlineData(true, 0, 60f, 0, 0, false, "interstitial")]
    public void AdExpertChoosesAfterAGameOver(bool firstAdServed, int gamesBefore, float seconds, int best, int score, bool removedAds, string expected)
    {
        TestGame.StartInMode("classic", () =>
        {
            // Stored as 1 or 0. The last assertion expects 1 afterwards if it was already served
            // or if at least 70 counted seconds were played.
            PlayerPrefs.SetInt("keyFirstAd", firstAdServed ? 1 : 0);
            PlayerPrefs.SetInt("key_hs", best);
            PlayerPrefs.SetInt("wow_pop_up_showclassic", 1);
            if (removedAds)
            {
                // Only the third row sets this, and it expects "none" even after 60 counted
                // seconds and a score of 60.
                StoreInventory.MarkPaid(".removead");
            }
        });
        // Each earlier round ends at score 0 and waits for scene 0 to reload, so gamesBefore game
        // overs are counted before the deciding one.
        for (int i = 0; i < gamesBefore; i++)
        {
            Flow.GameOver();
            Flow.Reloaded();
        }
        // Adds counted play time without a real round, so seconds sets how far the counted play
        // stands from the 70 s threshold.
        Flow.Play(seconds);
        Flow.GameOver(score);
        // Gives the game-over choice time to appear before it is read.
        TestGame.Run("wait 1.5");
        // The checks run in order: an open revival popup, then an interstitial line in the output,
        // then the periodic revival button. The first match wins, and "none" means none of them
        // appeared.
        string chosen = Notification.Notify.isOpened && Notification.Notify.CURRENT_ACTION == Notification.TYPE.REVIVAL ? "revival"
            : TestGame.Output.ToString().Contains("[Ads] shown Interstitial") ? "interstitial"
            : ContextMenu.Instance.priodicRevival.activeSelf ? "periodic" : "none";
        Assert.Equal(expected, chosen);
        // Row 2 (not served, 71 s) expects an interstitial and the flag set. Row 1 (not served, 60
        // s) expects nothing and the flag still 0.
        Assert.Equal(firstAdServed || seconds >= 70, PlayerPrefs.GetInt("keyFirstAd") == 1);
    }

    /// <summary>
    /// One Back press closes only the topmost of what is open.
    /// </summary>
    [Theory]
    [InlineData(false, true, "ad", "ad False, play True, pause False, popup False, update False, tutorial False, settings False")]
    [InlineData(true, true, "", "ad False, play True, pause True, popup True, update True, tutorial False, settings False")]
    [InlineData(true, false, "popup", "ad False, play False, pause False, popup False, update True, tutorial False, settings False")]
    [InlineData(true, false, "settings", "ad False, play False, pause False, popup False, update False, tutorial False, settings True")]
    [InlineData(false, true, "tutorial settings", "ad False, play False, pause False, popup False, update False, tutorial True, settings True")]
    [InlineData(false, false, "settings", "ad False, play False, pause False, popup False, update False, tutorial False, settings False")]
    public void BackClosesTheTopmostFirst(bool updateInfo, bool play, string open, string after)
    {
        TestGame.Start(() =>
        {
            // A tutorial is wanted only when "tutorial" is in open, so IsFirstTime is 0 just then.
            PlayerPrefs.SetInt("IsFirstTime", open.Contains("tutorial") ? 0 : 1);
            PlayerPrefs.SetInt(Application.bundleIdentifier + "-" + Application.version, updateInfo ? 0 : 1);
        });
        TestGame.Run("wait 1");
        if (play)
        {
            // Back is tested over a running round, so this waits until play has actually begun.
            TestGame.Run("press Manage DoPlay");
            Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay));
        }
        if (open.Contains("ad"))
        {
            TestGame.Run("press Manage ShowFeatureAd");
        }
        if (open.Contains("popup"))
        {
            // An error popup with empty title and text is enough to be one more open layer.
            Notification.Notify.OpenPopUp("", "", Notification.TYPE.ERROR);
        }
        if (open.Contains("settings"))
        {
            Settings.Instance.ToggleSettings(isOn => { });
            TestGame.Run("wait 1");
        }
        TestGame.Run("key escape", "wait 0.5");
        // The flags are joined in a fixed order, so the expected string must list them exactly so.
        // For example, in row 1 an ad shown over play closes and play stays true.
        Assert.Equal(after, "ad " + FeaturedAdUi.isOpen + ", play " + GlobalData.isInGamePlay + ", pause " + GlobalData.isInPause
            + ", popup " + Notification.Notify.isOpened + ", update " + NewUpdateInfo.isOpen + ", tutorial " + GlobalData.isInTutorial
            + ", settings " + Settings.isSetting);
    }

    [Theory]
    [InlineData(Notification.TYPE.ERROR, 1)]
    [InlineData(Notification.TYPE.ERROR_REVIVAL, 0)]
    public void ErrorPopupsCloseAndTheRevivalErrorGoesBackToPlay(Notification.TYPE type, int scene)
    {
        TestGame.StartInMode("classic");
        // Opening Stat first lets the scene index show whether Submit went back to scene 0 or
        // stayed.
        Flow.Open("Stat");
        Notification.Notify.OpenPopUp("", "", type);
        TestGame.Run("press Notification Submit", "wait 1.5");
        Assert.False(Notification.Notify.isOpened);
        Assert.Equal(scene, Flow.Scene());
    }

    [Fact]
    public void ASecondSubmitBeforeThePopupClosesIsIgnored()
    {
        // Seeds 60 rubies. One coin revival leaves 35, while a second charge of the same 25 would
        // leave 10.
        TestGame.StartInMode("classic", () => PlayerPrefs.SetInt("store_balance_vc", 60));
        TestGame.Run("wait 1");
        Notification.Notify.OpenPopUp("", "", Notification.TYPE.COIN_REVIVAL);
        TestGame.Run("press Notification Submit", "press Notification Submit", "wait 0.5");
        Assert.Equal(35, IStore.GetBalance("vc"));
    }

    [Theory]
    [InlineData("classic", "Classic")]
    [InlineData("reverse", "Reverse")]
    [InlineData("flat", "Flat")]
    [InlineData("one_chance", "OneChance")]
    [InlineData("vanish", "Vanish")]
    [InlineData("slash", "Slash")]
    [InlineData("flip", "Flip")]
    [InlineData("spike", "Spike")]
    [InlineData("multiple", "Multiple")]
    public void EachModeKeepsItsOwnBestLeaderboardAndStats(string mode, string label)
    {
        TestGame.StartInMode(mode);
        int score = Flow.GameOver(7);
        Flow.Reloaded();
        // The key is the upper-cased mode, for example "YOUR_LEADERBOARD_ID_ONE_CHANCE".
        Assert.Equal(score, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID_" + mode.ToUpper()]);
        Flow.Open("Stat");
        string shown = TestGame.Shown();
        // The labels join the stat name, the mode's label and "Mode", for example
        // "UIBestScoreClassicMode: 7".
        Assert.Contains("UIBestScore" + label + "Mode: " + score + "\n", shown);
        Assert.Contains("UIGamePlayed" + label + "Mode: 1\n", shown);
        Assert.Contains("UITotalScore" + label + "Mode: " + score + "\n", shown);
        Assert.Contains("UIAvg" + label + "Mode: " + score + "\n", shown);
        // Both pages show the best; no other mode shows the score.
        Assert.Equal(4 + 1, shown.Split(": " + score + "\n").Length);
    }

    [Theory]
    [InlineData(125, "2m 5s")]
    [InlineData(45, "45s")]
    public void TimeSpentUnderAnHourShowsMinutesOrSeconds(int seconds, string shown)
    {
        TestGame.StartInMode("classic", () => PlayerPrefs.SetInt("stat_TimeSpent_vanish", seconds));
        // 125 s gives "2m 5s" and 45 s gives "45s". The stored total is read straight from
        // stat_TimeSpent_vanish.
        Assert.Equal(shown, Stat.GetTimeSpentVanishMode());
    }

    [Fact]
    public void AverageOfAModeWithNoGamesIsZero()
    {
        TestGame.StartInMode("classic", () => PlayerPrefs.SetInt("stat_TotalScore_slash", 50));
        // A total of 50 with no games played gives "0" rather than a division by zero games.
        Assert.Equal("0", Stat.GetAvgSlashMode());
    }

    /// <summary>
    /// A first score is saved without celebration, a higher one is celebrated, a lower one leaves
    /// the best.
    /// </summary>
    [Theory]
    [InlineData(0, false)]
    [InlineData(5, true)]
    [InlineData(9, false)]
    public void GameOverKeepsTheModesBestAndCelebratesANewRecord(int before, bool celebrated)
    {
        TestGame.StartInMode("reverse", () => PlayerPrefs.SetInt("key_hs_reverse", before));
        // Math.Max keeps the test right if a landing raised the 7. With before 0 the best becomes
        // 7 uncelebrated, with 5 it becomes 7 celebrated, and with 9 it stays 9.
        int best = Math.Max(before, Flow.GameOver(7));
        Flow.Reloaded();
        Assert.Equal(best, PlayerPrefs.GetInt("key_hs_reverse"));
        Assert.Contains("UIGameOverHighScore: " + best + "\n", TestGame.Shown());
        // hsHolder is the celebration shown on a new record.
        Assert.Equal(celebrated, ContextMenu.Instance.hsHolder.activeSelf);
    }

    [Fact]
    public void ProgressPopsUpOnlyAtExactQuartersOfTheBest()
    {
        // A best of 99 makes 25 the tested popup point and 100 a new record.
        TestGame.StartInMode("classic", () => PlayerPrefs.SetInt("key_hs", 99));
        TestGame.Run("press Manage DoPlay");
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay));
        // The score is set directly; the short wait lets the game's per-frame code see it.
        ScoreManager.score = 26;
        TestGame.Run("wait 0.1");
        Assert.DoesNotContain("UIPopUp", TestGame.Shown());
        ScoreManager.score = 25;
        TestGame.Run("wait 0.1");
        Assert.Contains("UIPopUpPercentageText: 25%\n", TestGame.Shown());
        ScoreManager.score = 100;
        TestGame.Run("wait 0.1");
        Assert.Contains("UIPopUpNewRecordText: New record!\n", TestGame.Shown());
    }

    /// <summary>
    /// Selecting a look in the shop: an owned one is worn free; with too few rubies for an unowned
    /// one (buying is the shop's job test) the balance sounds and shakes.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(99, false)]
    public void ShopSelectWearsOwnedLooksAndRefusesWhenRubiesAreTooFew(int rubies, bool owned)
    {
        TestGame.StartInMode("classic", () =>
        {
            PlayerPrefs.SetInt("store_balance_vc", rubies);
            // Ownership is given before start, so the shop opens already knowing it.
            StoreInventory.GiveItem("ball2", owned ? 1 : 0);
        });
        Flow.Open("Shop");
        TestGame.Run("press ball2 Select");
        Assert.Equal(owned, IStore.IsPurchased("ball2"));
        // A refused selection leaves char1, the look worn when nothing else was chosen.
        Assert.Equal(owned ? "ball2" : "char1", PlayerPrefs.GetString("p_LastPlayer"));
        Assert.Equal(rubies, IStore.GetBalance("vc"));
        Assert.Equal(!owned, SoundManager.Instance.notEnoughRuby.isPlaying);
        Assert.Equal(!owned, GameObject.Find("StarInfo").transform.Find("Holder").GetComponent<Animator>().GetBool("isTrigger"));
    }

    [Theory]
    [InlineData(".removead", "[Store] .removead: purchase not paid")]
    [InlineData("ball2", "popup ERROR: Oops! | There was a problem during the purchase.")]
    public void StoreBuyLeavesUnpaidOrUnaffordableGoodsUnowned(string item, string answer)
    {
        TestGame.StartInMode("classic");
        TestGame.Run("press IStore Buy " + item, "wait 0.5");
        Assert.False(IStore.IsPurchased(item));
        // One answer goes to the output log and the other to shown text, so both are searched.
        Assert.Contains(answer, TestGame.Output.ToString() + TestGame.Shown());
        // Giving a good sold for money does not pay it either.
        TestGame.Run("press IStore Give .removead 1", "press IStore BuyWithVC .removead 0");
        Assert.False(IStore.IsPurchased(".removead"));
    }
}

/// <summary>
/// The helpers offered to callers, each doing the main thing its comments say.
/// </summary>
public class HelperTests
{
    /// <summary>
    /// An otherwise empty singleton, used to check that Instance finds an added component.
    /// </summary>
    class Probe : Singleton<Probe>
    {
    }

    [Fact]
    public void HelpersDoWhatTheirCommentsSay()
    {
        TestGame.Start();
        string swiped = null;
        SwipeGesture.Swipe onSwipe = (direction, rotation, playerRotation) => swiped = direction;
        SwipeGesture.OnSwipe += onSwipe;
        new GameObject("swipe").AddComponent<SwipeGesture>();
        // Puts the finger down at (100, 100); the frame that follows reads it.
        EngineHost.Touch(new Vector2(100, 100));
        EngineHost.Frame();
        // The stand-in's touch lifts where it went down; the finger moves right meanwhile.
        typeof(Input).GetProperty("mousePosition").SetValue(null, new Vector3(400, 130, 0));
        EngineHost.Frame();
        SwipeGesture.OnSwipe -= onSwipe;
        Assert.Equal("right", swiped);

        SpriteRenderer big = Sprite(0, 4), small = Sprite(1, 2), far = Sprite(10, 1);
        foreach (Func<SpriteRenderer, SpriteRenderer, bool> check in new Func<SpriteRenderer, SpriteRenderer, bool>[] {
            SpriteCollider.IsCollided, SpriteCollider.IsContains, SpriteCollider.IsCircleOverlappedFully,
            SpriteCollider.IsCircleInCollision, SpriteCollider.IsBoxInCollision })
        {
            Assert.True(check(big, small));
            Assert.False(check(big, far));
        }

        List<int> drawn = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            // Five draws from a range of 5 must fill it, each number once.
            GameBehaviour.UniqueRandomNumber(5, drawn);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, drawn.OrderBy(n => n));
        GameObject parent = new GameObject("parent");
        GameObject child = new GameObject("child") { tag = "mark" };
        child.transform.SetParent(parent.transform);
        new GameObject("grandchild") { tag = "mark" }.transform.SetParent(child.transform);
        // Only the direct child is returned; the grandchild with the same tag is not.
        Assert.Equal(new[] { child }, GameBehaviour.FindGameObjectsWithTagInChild(parent, "mark"));
        // Looking from the origin toward (3, 0, 0) turns the up vector to point along +x.
        Vector3 up = GameBehaviour.LookAt(Vector3.zero, new Vector3(3, 0, 0)) * Vector3.up;
        Assert.Equal(1, up.x, 3);

        PlayerPrefsX.SetBool("flag", true);
        Assert.True(PlayerPrefsX.GetBool("flag"));
        // An unset key returns the given default.
        Assert.True(PlayerPrefsX.GetBool("unset", true));

        Probe probe = new GameObject("probe").AddComponent<Probe>();
        Assert.Same(probe, Probe.Instance);

        GameObject effect = new GameObject("effect");
        effect.AddComponent<ParticleSystem>().Play();
        effect.AddComponent<ParticleEffect>();
        SimpleRotation spinner = new GameObject("spinner").AddComponent<SimpleRotation>();
        CharacterRotation turner = new GameObject("turner").AddComponent<CharacterRotation>();
        turner.characterTransform = new GameObject("character").transform;
        TestGame.Run("wait 0.5");
        Assert.True(effect.activeSelf);
        TestGame.Run("wait 0.6");
        Assert.False(effect.activeSelf);
        // Both rotators have run for the same 1.1 s of waits as the effect.
        Assert.Equal(22, spinner.transform.localEulerAngles.z, 0);
        Assert.Equal(110, turner.characterTransform.localEulerAngles.y, 0);
    }

    static SpriteRenderer Sprite(float x, float size)
    {
        GameObject g = new GameObject("sprite");
        g.transform.position = new Vector3(x, 0, 0);
        g.transform.localScale = Vector3.one * size;
        return g.AddComponent<SpriteRenderer>();
    }
}

/// <summary>
/// Steps shared by the menu, service and rule tests: scene loads, a round ended by a fall, and
/// counted play time.
/// </summary>
static class Flow
{
    public static int Scene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    /// <summary>
    /// Where the output stands now, for Since.
    /// </summary>
    public static int Mark()
    {
        // Output only grows, so its length now is where Since starts reading.
        return TestGame.Output.ToString().Length;
    }

    public static string Since(int mark)
    {
        return TestGame.Output.ToString().Substring(mark);
    }

    /// <summary>
    /// Loads a scene by name as a menu button does, and runs until its objects have started.
    /// </summary>
    public static void Open(string scene)
    {
        // Loads through the same command a menu button sends. The final wait lets the new scene's
        // objects start.
        TestGame.Run("press Navigation LoadLevel " + scene);
        Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == scene));
        TestGame.Run("wait 0.2");
    }

    /// <summary>
    /// Plays a round from the given score and lets the ball fall; returns the score it ended on
    /// (a landing on the way may add to it).
    /// </summary>
    public static int GameOver(int score = 0)
    {
        // Starts a round and waits until play is on, so that the score set next is the one the
        // round runs with.
        TestGame.Run("press Manage DoPlay");
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay));
        ScoreManager.score = score;
        // 20 is passed as WaitFor's limit here, as the fall may take a while.
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver, 20));
        return ScoreManager.score;
    }

    /// <summary>
    /// Runs until scene 0 has reloaded after a game over.
    /// </summary>
    public static void Reloaded()
    {
        // The game-over flag clears once scene 0 has reloaded; the wait then lets its objects
        // start.
        Assert.True(TestGame.WaitFor(() => !GlobalData.isInGameOver));
        TestGame.Run("wait 0.5");
    }

    /// <summary>
    /// Seconds of play as AdExpert counts them (in play, outside the tutorial and pause).
    /// </summary>
    public static void Play(float seconds)
    {
        // Setting the flag by hand counts the time as play, with no ball in the scene to end it.
        GlobalData.isInGamePlay = true;
        TestGame.Run("wait " + seconds);
        GlobalData.isInGamePlay = false;
    }
}
