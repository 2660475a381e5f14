/*
 * Connects the game to Google Play Games for sign-in, achievements and leaderboards, to the
 * Facebook SDK for sharing and invites, and captures the screen for native image sharing. Start
 * activates Play Games before any Social call, uses a stored login flag to sign in automatically,
 * then initializes Facebook. Score-related calls read ScoreManager's static score and high-score
 * getters. Each point triggers an exact-threshold achievement lookup for the current mode, and
 * each successful sign-in pushes all nine stored records to their leaderboards. Achievement and
 * leaderboard reports do nothing when the user is not authenticated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using Facebook.Unity;
using GooglePlayGames;

using System.Linq.Expressions;

using Services.API;

using static Notification;

public class SocialService : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the login flag; 0 means logged in and 1 means logged out, as written by
	/// SetLoginStatus.
	/// </summary>
	private const string IS_LOGGED_IN = "CS_IS_LOGGED_IN";

	public static SocialService Instance;

	/// <summary>
	/// Maps an exact score to the achievement unlocked when a round reaches it in classic mode.
	/// Classic has seven thresholds from 5 to 500; each of the other modes has four (25, 50, 100,
	/// 500).
	/// </summary>
	private Dictionary<int, string> ACHIEVEMENT_IDS_CLASSIC_MODE = new Dictionary<int, string>() {
		{5, "YOUR_ACHIEVEMENT_ID_CLASSIC_5"},
		{10, "YOUR_ACHIEVEMENT_ID_CLASSIC_10"},
		{25, "YOUR_ACHIEVEMENT_ID_CLASSIC_25"},
		{50, "YOUR_ACHIEVEMENT_ID_CLASSIC_50"},
		{100, "YOUR_ACHIEVEMENT_ID_CLASSIC_100"},
		{200, "YOUR_ACHIEVEMENT_ID_CLASSIC_200"},
		{500, "YOUR_ACHIEVEMENT_ID_CLASSIC_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_REVERSE_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_REVERSE_25"},
		{50, "YOUR_ACHIEVEMENT_ID_REVERSE_50"},
		{100, "YOUR_ACHIEVEMENT_ID_REVERSE_100"},
		{500, "YOUR_ACHIEVEMENT_ID_REVERSE_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_FLAT_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_FLAT_25"},
		{50, "YOUR_ACHIEVEMENT_ID_FLAT_50"},
		{100, "YOUR_ACHIEVEMENT_ID_FLAT_100"},
		{500, "YOUR_ACHIEVEMENT_ID_FLAT_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_VANISH_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_VANISH_25"},
		{50, "YOUR_ACHIEVEMENT_ID_VANISH_50"},
		{100, "YOUR_ACHIEVEMENT_ID_VANISH_100"},
		{500, "YOUR_ACHIEVEMENT_ID_VANISH_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_SLASH_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_SLASH_25"},
		{50, "YOUR_ACHIEVEMENT_ID_SLASH_50"},
		{100, "YOUR_ACHIEVEMENT_ID_SLASH_100"},
		{500, "YOUR_ACHIEVEMENT_ID_SLASH_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_ONE_CHANCE_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_ONE_CHANCE_25"},
		{50, "YOUR_ACHIEVEMENT_ID_ONE_CHANCE_50"},
		{100, "YOUR_ACHIEVEMENT_ID_ONE_CHANCE_100"},
		{500, "YOUR_ACHIEVEMENT_ID_ONE_CHANCE_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_FLIP_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_FLIP_25"},
		{50, "YOUR_ACHIEVEMENT_ID_FLIP_50"},
		{100, "YOUR_ACHIEVEMENT_ID_FLIP_100"},
		{500, "YOUR_ACHIEVEMENT_ID_FLIP_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_SPIKE_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_SPIKE_25"},
		{50, "YOUR_ACHIEVEMENT_ID_SPIKE_50"},
		{100, "YOUR_ACHIEVEMENT_ID_SPIKE_100"},
		{500, "YOUR_ACHIEVEMENT_ID_SPIKE_500"},
	};

	private Dictionary<int, string> ACHIEVEMENT_IDS_MULTIPLE_MODE = new Dictionary<int, string>() {
		{25, "YOUR_ACHIEVEMENT_ID_MULTIPLE_25"},
		{50, "YOUR_ACHIEVEMENT_ID_MULTIPLE_50"},
		{100, "YOUR_ACHIEVEMENT_ID_MULTIPLE_100"},
		{500, "YOUR_ACHIEVEMENT_ID_MULTIPLE_500"},
	};


	/// <summary>
	/// Registering in Awake sets Instance before any Start in the scene runs, so other components
	/// can call it from their Start.
	/// </summary>
	void Awake()
    {
		Init();
    }

    void Start()
    {
		// Activate makes Play Games the active Social platform, so it must run before CheckLogin
		// touches Social.localUser.
		PlayGamesPlatform.Activate();
        CheckLogin();
        InitFacebook();
    }

	private void Init()
	{
		// Only the first instance registers; later ones are left alone.
		if (Instance == null) 
		{
			Instance = this;
		}
	}

    /// <summary>
    /// Looks up the current score in the current mode's table and unlocks on an exact match, so it
    /// must be called each time the score changes by one. A score of 50 in flat mode unlocks the
    /// flat 50 achievement, while 51 matches nothing. Unknown modes do nothing.
    /// </summary>
    public void UnlockAchievementCheck()
	{
        if (GameModeManager.GAME_MODE == "classic")
        {
			if (ACHIEVEMENT_IDS_CLASSIC_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_CLASSIC_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "reverse")
        {
			if (ACHIEVEMENT_IDS_REVERSE_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_REVERSE_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "flat")
        {
			if (ACHIEVEMENT_IDS_FLAT_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_FLAT_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "vanish")
        {
			if (ACHIEVEMENT_IDS_VANISH_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_VANISH_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "slash")
        {
			if (ACHIEVEMENT_IDS_SLASH_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_SLASH_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "one_chance")
        {
			if (ACHIEVEMENT_IDS_ONE_CHANCE_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_ONE_CHANCE_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "flip")
        {
			if (ACHIEVEMENT_IDS_FLIP_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_FLIP_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "spike")
        {
			if (ACHIEVEMENT_IDS_SPIKE_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_SPIKE_MODE[ScoreManager.score]);
			}
        }
        else if (GameModeManager.GAME_MODE == "multiple")
        {
			if (ACHIEVEMENT_IDS_MULTIPLE_MODE.ContainsKey(ScoreManager.score))
			{
				UnlockAchievement(ACHIEVEMENT_IDS_MULTIPLE_MODE[ScoreManager.score]);
			}
        }
	}

    /// <summary>
    /// Initializes the SDK once; when it is already initialized, only the app activation event is
    /// sent.
    /// </summary>
    public void InitFacebook()
    {
		if (!FB.IsInitialized) {
			FB.Init(InitCallback, OnHideUnity);
		} else {
			FB.ActivateApp();
		}
    }

    /// <summary>
    /// Runs after FB.Init completes; activation is skipped if initialization did not succeed.
    /// </summary>
    private void InitCallback ()
    {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        }
    }

    private void OnHideUnity (bool isGameShown)
    {
    }

    /// <summary>
    /// Opens the Facebook share dialog with a localized title and description. The callback gets
    /// false when the user cancelled or the SDK returned a non-empty error, and true otherwise.
    /// </summary>
    public static void ShareOnFacebook(Action<bool> success)
    {
        FB.ShareLink(
            new Uri("https://fb.me/YOUR_APP_LINK_ID"),
			Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)),
			Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)),
            new Uri("https://cdn.example/share/image.png"),
            (IShareResult result) => {
                if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
                    success(false);
                } else {
                    success(true);
                }
        });
    }

    /// <summary>
    /// Same result mapping as ShareOnFacebook, for the mobile app invite dialog.
    /// </summary>
    public static void InviteOnFacebook(Action<bool> success)
    {
        FB.Mobile.AppInvite(
			new Uri("https://fb.me/YOUR_APP_LINK_ID"),
            new Uri("https://cdn.example/share/image.png"),
            (IAppInviteResult result) => {
                if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
					success(false);
                } else {
					success(true);
                }
        });
    }

    /// <summary>
    /// Runs at start and signs in silently only when the stored flag says the user was logged in;
    /// the result is ignored. Because PlayerPrefs returns 0 for a missing key and 0 means logged
    /// in, a first launch also attempts sign-in.
    /// </summary>
    private void CheckLogin()
    {
        if (IsAlreadyLoggedIn())
        {
            Login((bool success) => {
            });
        }
    }

    /// <summary>
    /// Authenticates only if needed; an already authenticated user gets true immediately, without
    /// any scores being resent.
    /// </summary>
    public static void Login(Action<bool> success)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool done) =>
            {
                // On success the flag is saved so the next start signs in automatically. Then
                // every mode's stored record is reported, which catches up scores earned while
                // signed out.
                if (done)
                {
                    SetLoginStatus(true);
                    success(true);
                    SetScore(ScoreManager.highScoreClassicMode, "classic");
                    SetScore(ScoreManager.highScoreReverseMode, "reverse");
                    SetScore(ScoreManager.highScoreFlatMode, "flat");
                    SetScore(ScoreManager.highScoreVanishMode, "vanish");
                    SetScore(ScoreManager.highScoreSlashMode, "slash");
                    SetScore(ScoreManager.highScoreOneChanceMode, "one_chance");
                    SetScore(ScoreManager.highScoreFlipMode, "flip");
                    SetScore(ScoreManager.highScoreSpikeMode, "spike");
                    SetScore(ScoreManager.highScoreMultipleMode, "multiple");
                }
                else
                {
                    // Saving the logged-out flag stops CheckLogin from trying again at the next
                    // start.
                    SetLoginStatus(false);
                    success(false);
                }
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// Reports 100 percent progress, which completes the achievement; the result is ignored, and
    /// nothing is queued when signed out.
    /// </summary>
    public static void UnlockAchievement(string id)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(id, 100.0f, (bool success) => {});
        }
    }

    /// <summary>
    /// Sends a score to the leaderboard of the named mode. The checks are separate ifs, but the
    /// names are distinct, so at most one report is made; an unknown name or a signed-out user
    /// sends nothing.
    /// </summary>
    public static void SetScore(int score, string game_mode_name)
    {
        if (Social.localUser.authenticated)
        {
            if (game_mode_name == "classic")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_CLASSIC", (bool success) => {});
            }
            if (game_mode_name == "reverse")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_REVERSE", (bool success) => {});
            }
            if (game_mode_name == "flat")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_FLAT", (bool success) => {});
            }   
            if (game_mode_name == "vanish")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_VANISH", (bool success) => {});
            }  
            if (game_mode_name == "slash")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_SLASH", (bool success) => {});
            } 
            if (game_mode_name == "one_chance")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_ONE_CHANCE", (bool success) => {});
            }
            if (game_mode_name == "flip")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_FLIP", (bool success) => {});
            }
            if (game_mode_name == "spike")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_SPIKE", (bool success) => {});
            }
            if (game_mode_name == "multiple")
            {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID_MULTIPLE", (bool success) => {});
            }
        }
    }

    /// <summary>
    /// Shows the leaderboards, signing in first when needed; a failed sign-in opens a localized
    /// network error pop-up instead.
    /// </summary>
    public static void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Login((bool success) => {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
					Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), 
					Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), 
                    TYPE.ERROR);
                }
            });
        }
    }

    /// <summary>
    /// Same flow as ShowLeaderBoard, for the achievements screen.
    /// </summary>
    public static void ShowAchievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Login((bool success) => {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), 
					Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), 
                    TYPE.ERROR);
                }
            });
        }
    }

    /// <summary>
    /// Clearing the flag before signing out keeps the next start from signing in automatically.
    /// </summary>
    public static void LogOut()
    {
        SetLoginStatus(false);
        PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// True when the stored flag is 0, including when the key was never written.
    /// </summary>
    private static bool IsAlreadyLoggedIn()
    {
        return PlayerPrefs.GetInt(IS_LOGGED_IN) == 0;
    }

    /// <summary>
    /// Stores 0 for logged in and 1 for logged out; IsAlreadyLoggedIn must read the flag with the
    /// same mapping.
    /// </summary>
    private static void SetLoginStatus(bool loggedIn)
    {
        PlayerPrefs.SetInt(IS_LOGGED_IN, loggedIn ? 0 : 1);
    }

    private static bool IsAchievementAlreadyUnlocked(string id)
    {
        return PlayerPrefs.GetInt(id) == 1;
    }

	
	// Share
    public void Share(string title, string message) 
	{
        // The capture runs in a coroutine because it has to wait for the frame to finish.
        StartCoroutine(Sharing(title, message));
    }

    private IEnumerator Sharing(string title, string message)
    {
        // Waiting for the end of the frame lets rendering complete, so ReadPixels captures the
        // finished image rather than a partial one.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        
        // An RGB24 texture the size of the screen without mipmaps; ReadPixels copies the current
        // render target into it and Apply uploads the result.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0,0,width,height), 0, 0);
        tex.Apply();

        ShareAPI.ShareImage(title, message, tex);
        // The capture is destroyed right after ShareImage returns, so each share allocates and
        // frees one full-screen texture.
        Destroy(tex);
    }
}
