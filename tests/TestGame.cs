using System;
using System.IO;
using com.ralvetro.services.AdManager;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does (the start's scenes on the engine stand-in), with
/// PlayerPrefs in a fresh temporary file and the game's statics back at their first values, and
/// drives it with the start's typed commands. Output printed meanwhile is kept in Output.
/// </summary>
public static class TestGame
{
    public static StringWriter Output;

    /// <summary>
    /// prefs are written before the first scene loads, as a previous run would have left them.
    /// </summary>
    public static void Start(Action prefs = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        EngineHost.Reset();
        UnityEngine.Random.InitState(7);
        ResetStatics();
        if (prefs != null)
        {
            prefs();
        }
        Output = new StringWriter();
        Console.SetOut(Output);
        Boot.Start();
    }

    /// <summary>
    /// Starts with the tutorial already seen, in the given mode.
    /// </summary>
    public static void StartInMode(string mode, Action prefs = null)
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("IsFirstTime", 1);
            PlayerPrefs.SetString("modePrefab", mode);
            if (prefs != null)
            {
                prefs();
            }
        });
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    public static string Shown()
    {
        StringWriter before = Output;
        Output = new StringWriter();
        Console.SetOut(Output);
        Commands.Run("show");
        string shown = Output.ToString();
        before.Write(shown);
        Output = before;
        Console.SetOut(Output);
        return shown;
    }

    /// <summary>
    /// Runs frames until the condition holds; false if it never did within the seconds given.
    /// </summary>
    public static bool WaitFor(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            if (condition())
            {
                return true;
            }
            EngineHost.Frame();
        }
        return condition();
    }

    /// <summary>
    /// Taps once the moving step is under the ball's path, as a good player would.
    /// </summary>
    public static void TapInPlace()
    {
        Assert.True(WaitFor(() => GlobalData.isInGamePlay && StairManager.Instance.lastActiveStair.isToMove && StairManager.Instance.IsToFreezeStairBody()));
        Run("tap");
    }

    static void ResetStatics()
    {
        foreach (System.Reflection.FieldInfo field in typeof(GlobalData).GetFields())
        {
            field.SetValue(null, false);
        }
        ScoreManager.score = 0;
        ScoreManager.timeToShowWow = false;
        GameModeManager.GAME_MODE = GameModeManager.CLASSIC;
        GameModeManager.AUTO_START = false;
        Manage.isToRevival = false;
        AdExpert.IsPeriodicVideoRevivalPending = AdExpert.IsInterstitialAdPending = AdExpert.isVideoAdPending = AdExpert.alreadyInRevival = false;
        RateApp.isNeedToShow = false;
        NewUpdateInfo.isOpen = false;
        Settings.isSetting = false;
        FeaturedAdUi.isOpen = false;
        AdManager.rewardVideoAvailable = AdManager.interstitialAvailable = true;
        PlayGamesPlatform.refuseSignIn = false;
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.Scores.Clear();
        PlayGamesPlatform.Achievements.Clear();
        FB.answer = "success";
        com.ralvetro.unitynative.Permission.Granted.Clear();
        UnityEngine.Analytics.Analytics.Events.Clear();
    }
}
