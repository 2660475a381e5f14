/*
 * Drives the game's menus end to end through TestGame: each test launches in a mode with
 * PlayerPrefs seeded in a callback, sends scripted commands (press, key, wait, tap) or opens
 * scenes with Flow, then checks the label dump from TestGame.Shown, the log in TestGame.Output and
 * the game's singletons. StartSeen marks this version's update info as seen before the caller's
 * own prefs. UpdateInfoShowsOnceAVersionAndCloses starts without it, so the panel opens there.
 */
using System;
using System.Linq;
using Facebook.Unity;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheMenuSignsInAndReportsOtherScenes()
    {
        // The callback's prefs are in place at launch, so the menu reads a reverse best of 12 and
        // a ruby balance of 7.
        TestGame.StartInMode("reverse", () =>
        {
            PlayerPrefs.SetInt("key_hs_reverse", 12);
            PlayerPrefs.SetInt("store_balance_vc", 7);
        });
        string shown = TestGame.Shown();
        // Each shown label appears as "name: text"; the game-over score label must be absent on
        // the menu.
        Assert.Contains("modeSelectText: Reverse", shown);
        Assert.Contains("MenuRubyBalance: 7", shown);
        Assert.Contains("UIBestScore: 12", shown);
        Assert.Contains("UpdatePanel: What's new", shown);
        Assert.DoesNotContain("UIGameOverScore", shown);
        Assert.True(StairManager.Instance.activeStairs.Count > 1);
        Assert.Contains(Background.Instance.UIBackground2.sprite, Background.Instance.backgrounds);
        string output = TestGame.Output.ToString();
        Assert.Contains("[SignIn] signed in", output);
        // Launch signs in and submits the stored best score of 12 under the reverse leaderboard
        // id.
        Assert.Contains("[SignIn] score 12 YOUR_LEADERBOARD_ID_REVERSE", output);
        Assert.True(FB.IsInitialized);
        Assert.Contains("[Facebook] app activated", output);
        // The menu itself logs no analytics event; only opening another scene logs one, here
        // Scene_Stat.
        Assert.Empty(Analytics.Events);
        Flow.Open("Stat");
        Assert.Equal(new[] { "Scene_Stat" }, Analytics.Events);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ModeChoiceIsSavedAndStartsPlayWithAFeaturedAdUnlessAdsAreRemoved(bool removedAds)
    {
        // Runs once with the remove-ads purchase marked paid before launch and once without.
        TestGame.StartInMode("classic", () =>
        {
            if (removedAds)
            {
                StoreInventory.MarkPaid(".removead");
            }
        });
        Flow.Open("GameMode");
        ModeSelect select = UnityEngine.Object.FindObjectsOfType<ModeSelect>()[0];
        // The highlight starts on index 0, the classic mode the game started in; pressing
        // SlashMode moves it to index 4 within half a second.
        Assert.True(select.selectionSpriteList[0].activeSelf);
        TestGame.Run("press ModeSelect SlashMode");
        Assert.True(TestGame.WaitFor(() => select.selectionSpriteList[4].activeSelf, 0.5f));
        Assert.False(select.selectionSpriteList[0].activeSelf);
        // Choosing a mode returns to scene 0 and starts play, saves the choice under modePrefab
        // and gives its name to the StairManager object.
        Assert.True(TestGame.WaitFor(() => Flow.Scene() == 0 && GlobalData.isInGamePlay));
        Assert.Equal("slash", PlayerPrefs.GetString("modePrefab"));
        Assert.Equal("slash", StairManager.Instance.gameObject.name);
        // The featured ad line is logged exactly when ads were not removed.
        Assert.Equal(!removedAds, TestGame.Output.ToString().Contains("[FeaturedAd] shown"));
    }

    [Fact]
    public void SettingsOpenWithTheToggleAndBackClosesThem()
    {
        StartSeen();
        TestGame.Run("wait 1");
        Assert.False(Settings.Instance.settingPanel.activeSelf);
        bool? on = null;
        // ToggleSettings reports the new state through its callback; true means the panel is now
        // open.
        Settings.Instance.ToggleSettings(isOn => on = isOn);
        Assert.True(on);
        Assert.True(Settings.Instance.settingPanel.activeSelf);
        // Escape while settings are open only closes them; no popup is shown.
        TestGame.Run("wait 1", "key escape");
        Assert.False(Settings.isSetting);
        Assert.False(Settings.Instance.settingPanel.activeSelf);
        Assert.DoesNotContain("popup", TestGame.Shown());
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAcrossLaunchesAndBackOn()
    {
        StartSeen();
        // Muted, the button sound pressed next must not play, and the sound icon dims to alpha
        // 100/255, about 0.392.
        TestGame.Run("press SoundManager ToggleSound", "press Notification ButtonSound");
        Assert.True(SoundManager.Instance.bounce.mute);
        Assert.False(SoundManager.Instance.button.isPlaying);
        Assert.Equal(100 / 255f, ContextMenu.Instance.UISound.color.a, 3);
        // A new launch on the same PlayerPrefs.
        EngineHost.Reset();
        Boot.Start();
        Assert.True(SoundManager.Instance.bounce.mute);
        Assert.Equal(100 / 255f, ContextMenu.Instance.UISound.color.a, 3);
        // A second ToggleSound restores sound: bounce unmuted, the button sound plays and the icon
        // is back to full alpha.
        TestGame.Run("press SoundManager ToggleSound", "press Notification ButtonSound");
        Assert.False(SoundManager.Instance.bounce.mute);
        Assert.True(SoundManager.Instance.button.isPlaying);
        Assert.Equal(1f, ContextMenu.Instance.UISound.color.a, 3);
    }

    [Fact]
    public void BackReturnsToTheMenuThenAsksToExitAndYesQuits()
    {
        StartSeen();
        // Escape from Stat returns to the menu (scene 0); escape on the menu itself asks to exit.
        Flow.Open("Stat");
        TestGame.Run("key escape");
        Assert.True(TestGame.WaitFor(() => Flow.Scene() == 0));
        TestGame.Run("wait 0.5", "key escape");
        Assert.Contains("popup EXIT: Exit | Do you want to exit the game?", TestGame.Shown());
        // Submit on the exit popup quits, which EngineHost records in IsQuit.
        TestGame.Run("press Notification Submit");
        Assert.True(EngineHost.IsQuit);
    }

    [Fact]
    public void UpdateInfoShowsOnceAVersionAndCloses()
    {
        TestGame.StartInMode("classic");
        Assert.True(NewUpdateInfo.isOpen);
        TestGame.Run("key escape", "wait 1");
        Assert.DoesNotContain("UpdatePanel", TestGame.Shown());
        // Once closed the panel stays closed for this version; opening GamePlay does not bring it
        // back.
        Flow.Open("GamePlay");
        Assert.False(NewUpdateInfo.isOpen);
        Assert.DoesNotContain("UpdatePanel", TestGame.Shown());
    }

    [Fact]
    public void StatsPageShowsEachModesFigures()
    {
        StartSeen(() =>
        {
            // Only flip is given figures; spike has none and must show 0.
            PlayerPrefs.SetInt("key_hs_flip", 40);
            PlayerPrefs.SetInt("stat_GamePlayed_flip", 3);
            PlayerPrefs.SetInt("stat_TotalScore_flip", 100);
            PlayerPrefs.SetInt("stat_TimeSpent_flip", 3725);
        });
        Flow.Open("Stat");
        string shown = TestGame.Shown();
        // Each expected value ends in a newline so that, for example, 40 cannot match the start of
        // 400.
        Assert.Contains("UIBestScoreFlipMode: 40\n", shown);
        Assert.Contains("UIGamePlayedFlipMode: 3\n", shown);
        Assert.Contains("UITotalScoreFlipMode: 100\n", shown);
        // The average is total over games played, truncated: 100 / 3 = 33.33 shows as 33.
        Assert.Contains("UIAvgFlipMode: 33\n", shown);
        // 3725 seconds = 3600 + 120 + 5, shown as 1h 2m 5s.
        Assert.Contains("UITimeSpentFlipMode: 1h 2m 5s\n", shown);
        Assert.Contains("UIBestScoreSpikeMode: 0\n", shown);
    }

    [Fact]
    public void ShopSellsALookForRubiesAndPlayUsesIt()
    {
        StartSeen(() => PlayerPrefs.SetInt("store_balance_vc", 100));
        // The first ball's isBall is false before the purchase and must turn true once the bought
        // ball2 look is used in play.
        Assert.False(BallManager.Instance.balls[0].isBall);
        Flow.Open("Shop");
        ScrollRectSnap[] carousels = UnityEngine.Object.FindObjectsOfType<ScrollRectSnap>();
        // The carousels together list three ball and three character looks; the sort makes their
        // order irrelevant.
        Assert.Equal(new[] { "ball1", "ball2", "ball3", "char1", "char2", "char3" }, carousels.SelectMany(c => c.items).Select(item => item.name).OrderBy(name => name));
        // A look's locker shows while the look is locked: char1 is owned from the start, ball2 is
        // not.
        Assert.False(Locker("char1").activeSelf);
        Assert.True(Locker("ball2").activeSelf);
        // Selecting locked ball2 buys it with all 100 seeded rubies and unlocks it; the shop's
        // balance label shows 0 at once.
        TestGame.Run("press ball2 Select");
        Assert.False(Locker("ball2").activeSelf);
        Assert.Equal(0, IStore.GetBalance("vc"));
        Assert.Contains("Balance: 0\n", TestGame.Shown());
        Flow.Open("GamePlay");
        Assert.True(BallManager.Instance.balls[0].isBall);
        Assert.Equal("ball2", PurchaseManager.Instance.currentActiveItem.name);
    }

    [Fact]
    public void ShopHidesRemoveAdFromItsOwnerAndRestoresPurchases()
    {
        // Remove-ads is already paid, so the shop offers no RemoveAd object.
        StartSeen(() => StoreInventory.MarkPaid(".removead"));
        Flow.Open("Shop");
        Assert.Null(GameObject.Find("RemoveAd"));
        TestGame.Run("press IStore Restore", "wait 1");
        Assert.Contains("popup SUCCESS: Success | Your purchases have been restored.", TestGame.Shown());
    }

    [Fact]
    public void FreeLookIsGivenOnceAndARandomUnownedLookIsUnlockedAndWorn()
    {
        TestGame.Start();
        // The first launch grants char1 once and wears it; entering play must not grant it again,
        // so its balance stays 1.
        Assert.Equal(1, StoreInventory.GetItemBalance("char1"));
        Assert.Equal("char1", PurchaseManager.Instance.currentActiveItem.name);
        Flow.Open("GamePlay");
        Assert.Equal(1, StoreInventory.GetItemBalance("char1"));
        IStore.Give("vc", 100);
        // With 100 rubies, UnlockRandomCharacter picks a look other than the owned char1, spends
        // all 100 on it and wears it.
        GameObject look = PurchaseManager.Instance.UnlockRandomCharacter();
        Assert.Contains(look.name, new[] { "char2", "char3" });
        Assert.True(IStore.IsPurchased(look.name));
        Assert.Equal(look, PurchaseManager.Instance.currentActiveItem);
        Assert.Equal(0, IStore.GetBalance("vc"));
    }

    [Fact]
    public void RandomLookReachesTheLastUnownedLook()
    {
        // With char1 from the free gift and char2 given here, char3 is the only unowned look left,
        // so the pick must be it.
        StartSeen(() => StoreInventory.GiveItem("char2", 1));
        IStore.Give("vc", 100);
        Assert.Equal("char3", PurchaseManager.Instance.UnlockRandomCharacter().name);
    }

    [Fact]
    public void MoreGamesListsOneItemPerHouseAd()
    {
        StartSeen();
        Flow.Open("MoreGames");
        MoreGameUiItem[] items = UnityEngine.Object.FindObjectsOfType<MoreGameUiItem>();
        // One UI item per preloaded house ad, in index order, each showing the same texture object
        // as its ad.
        Assert.Equal(HouseAd.totalPerfectPreloadedHouseAd, items.Length);
        for (int i = 0; i < items.Length; i++)
        {
            Assert.Same(HouseAd.GetPreloadedPerfectHouseAd(i).texture, items[i].GetComponent<UnityEngine.UI.RawImage>().texture);
        }
        TestGame.Run("press MoreGameUiItem OpenUrl");
        Assert.Contains("[URL] https://example.com/more-games/1", TestGame.Output.ToString());
    }

    [Theory]
    [InlineData("GamePlay")]
    [InlineData("FortuneWheel")]
    public void WatchedIncentiveVideoCelebratesAndGivesRubies(string scene)
    {
        StartSeen();
        // The run already begins in GamePlay; other scenes are opened first.
        if (scene != "GamePlay")
        {
            Flow.Open(scene);
        }
        // The watched video gives 25 rubies and the scene's own label shows them: MenuRubyBalance
        // in GamePlay, balance on the fortune wheel; a celebration object appears too.
        TestGame.Run("press AdExpert ShowVideoAd INCENTIVE_BONUS");
        Assert.Contains("[Ads] shown RewardVideo INCENTIVE_BONUS", TestGame.Output.ToString());
        Assert.Equal(25, IStore.GetBalance("vc"));
        Assert.Contains(scene == "GamePlay" ? "MenuRubyBalance: 25\n" : "balance: 25\n", TestGame.Shown());
        Assert.NotNull(GameObject.Find("celebration"));
    }

    static GameObject Locker(string look)
    {
        // Looks are found by object name, so each look's name must be unique in the scene.
        return GameObject.Find(look).GetComponent<PlayerInfo>().locker;
    }

    /// <summary>
    /// Starts in classic with this version's update info already seen.
    /// </summary>
    static void StartSeen(Action prefs = null)
    {
        // The seen key joins bundle identifier and version with a hyphen and is set to 1.
        TestGame.StartInMode("classic", () =>
        {
            PlayerPrefs.SetInt(Application.bundleIdentifier + "-" + Application.version, 1);
            if (prefs != null)
            {
                prefs();
            }
        });
    }
}
