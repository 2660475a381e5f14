/*
 * Decides what happens after a game over: no ad, an interstitial, a periodic revival offer or an
 * expert revival popup, and then returns to the gameplay scene. ShowFullScreenAdIfAppropriate is
 * the entry point, called from Manage.DoGameOver. Update adds up seconds of active play, and each
 * call adds one game. Those two counters gate ads until ResetCounter clears them. The decision is
 * left in static pending flags, and AdServer reads them in the freshly loaded scene to show the ad
 * or revival buttons.
 */
using UnityEngine;
using com.ralvetro.services.AdManager;
using com.ralvetro.services.Analytics;

public enum FullScreenAdType { NONE, INTERSTITIAL, REVIVAL}

public class AdExpert : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs flag set to 1 once accumulated play first reaches MINIMUM_SECONDS_TO_SHOW_AD;
    /// until then every game over skips all ad logic.
    /// </summary>
    private const string KEY_FIRST_AD = "keyFirstAd";
    public static AdExpert instance;

    /// <summary>
    /// These static flags survive the scene reload done by ReturnToMenu and are read by
    /// AdServer.Start; ResetFlags clears all three.
    /// </summary>
    public static bool IsPeriodicVideoRevivalPending;
    public static bool IsInterstitialAdPending;
	public static bool isVideoAdPending;

    /// <summary>
    /// Set by Manage.DoRevive so that the game over ending a revived game skips ad logic entirely.
    /// </summary>
    public static bool alreadyInRevival;

    /// <summary>
    /// Seconds of active play (in gameplay, not tutorial, not paused) since the last ResetCounter;
    /// it accumulates across games.
    /// </summary>
    private float LAST_AD_TIME_COUNTER = 0;

    /// <summary>
    /// Game overs counted since the last ResetCounter, incremented once per
    /// ShowFullScreenAdIfAppropriate call that passes the revival check.
    /// </summary>
    private int LAST_AD_GAME_COUNTER = 0;

    private const int MINIMUM_SECONDS_TO_SHOW_AD = 70;

    public const int MINIMUM_CURRENCY_FOR_REVIVAL = 25;

    /// <summary>
    /// Expert revival needs a score of at least 50 and at least 90% of the mode's best; with a best
    /// of 200 the score must reach 180.
    /// </summary>
    private const float PERCENTAGE_FOR_EXPERT_REVIVAL = 0.9f;

    private const int MINIMUM_SCORE_FOR_EXPERT_REVIVAL = 50;

    private FullScreenAdType LAST_AD_TYPE = FullScreenAdType.NONE;

    private string gameName = "Dropple - ";

    /// <summary>
    /// IsAdTime uses these: either 3 games and 30 seconds, or 60 seconds regardless of game count.
    /// </summary>
    private const float MINIMUM_TIME_WAIT_FOR_AD = 30f;
    private const int MINIMUM_GAME_WAIT_FOR_AD = 3;
    private const float MAXIMUM_TIME_WAIT_FOR_AD = 60f;
    private const int MINIMUM_SCORE_FOR_PERIODIC_REVIVAL = 30;
    public static bool debug = false;

    /// <summary>
    /// Called whenever a full-screen ad is actually shown, so the wait for the next ad starts over.
    /// </summary>
    public void ResetCounter()
    {
        LAST_AD_TIME_COUNTER = 0;
        LAST_AD_GAME_COUNTER = 0;
    }

	void OnEnable()
    {
        // Subscribed only while enabled; OnDisable removes the same handler.
        AdManager.OnWatchedEntireVideo += OnWatchedEntireVideo;
    }
    void OnDisable()
    {
        AdManager.OnWatchedEntireVideo -= OnWatchedEntireVideo;
    }

    /// <summary>
    /// Only incentive bonus videos trigger a celebration, and which one depends on the active
    /// scene's build index; other video types and scenes do nothing here.
    /// </summary>
    void OnWatchedEntireVideo(bool isFinished, VideoType CURRENT_TYPE){
        if (CURRENT_TYPE == VideoType.INCENTIVE_BONUS) {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int)Navigation.LEVEL.GAMEPLAY)
                IncentiveService.Instance.DoCelebration ();
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int)Navigation.LEVEL.FORTUNE_WHEEL)
                IncentiveWheelPage.Instance.DoCelebration ();
        }
    }

    void Awake()
    {
        // Keeps the first instance; a later one neither replaces it nor destroys itself.
        instance = instance == null ? this : instance;
    }



    void Update()
    {
        CountSeconds();
    }

    private void CountSeconds()
    {
        // Time.deltaTime is added only during active play, so menus, tutorial and pause do not
        // bring ads closer.
        if (GlobalData.isInGamePlay && !GlobalData.isInTutorial && !GlobalData.isInPause)
            LAST_AD_TIME_COUNTER += Time.deltaTime;
    }

    public void ResetFlags()
    {
        IsPeriodicVideoRevivalPending = false;
        IsInterstitialAdPending = false;
		isVideoAdPending = false;
    }

    /// <summary>
    /// Every branch except expert revival ends in ReturnToMenu; expert revival leaves the revival
    /// popup open and returns without reloading.
    /// </summary>
    public void ShowFullScreenAdIfAppropriate()
    {
        // A revived game ends without any ad and without counting the game; isVideoAdPending is
        // not cleared here.
        if (alreadyInRevival) {
            alreadyInRevival = false;
            IsPeriodicVideoRevivalPending = false;
            ReturnToMenu();
            return;
        }

        // Flags from the previous decision are cleared and this game is counted before any check.
        ResetFlags();
        LAST_AD_GAME_COUNTER++;

        // Until the key is set, the time counter decides; games of 40 s and 35 s give 75 s at the
        // second game over, which sets the key and continues in this same call.
        if (!IsFirstAdServed())
        {
            if (LAST_AD_TIME_COUNTER >= MINIMUM_SECONDS_TO_SHOW_AD)
            {
                PlayerPrefs.SetInt(KEY_FIRST_AD, 1);
            }
            else {
                ReturnToMenu();
                return;
            }
        }

        // An ad-removal purchase ends the flow before any ad or offer.
        if (IsRemovedAd())
        {
            ReturnToMenu();
            return;
        }

        // By this point the key is set, either by an earlier game or just above.
        if (IsFirstAdServed())
        {
            // Expert revival is checked first and wins over an interstitial even when ad time has
            // come.
            if (IsToOfferExpertRevival() && IsVideoAvailable())
            {
				OfferExpertRevivalForVideo();
                return;
            }

            if (IsAdTime())
            {
                if (IsInterstitialAvailable())
                {
                    // Only flags the interstitial; AdServer.Start shows it after ReturnToMenu
                    // reloads the scene.
                    ShowInterstitialAd();
                    ReturnToMenu();
                    return;
                }
            }

            // Reached when it is not ad time or no interstitial is loaded; a score of at least 30
            // with a loaded video flags revival buttons for AdServer.
            if (IsVideoAvailable() && CurrentScore() >= MINIMUM_SCORE_FOR_PERIODIC_REVIVAL)
            {
                OfferPeriodicRevivalForVideo();
                ReturnToMenu();
                return;
            }
            
            ReturnToMenu();
        }
        
    }

    private bool IsFirstAdServed()
    {
        return PlayerPrefs.GetInt(KEY_FIRST_AD) == 1;
    }

    private bool IsToOfferExpertRevival()
    {
        return CurrentScore() >= MINIMUM_SCORE_FOR_EXPERT_REVIVAL &&
                    CurrentScore() >= BestScore() * PERCENTAGE_FOR_EXPERT_REVIVAL;
    }

    private bool IsToOfferPeriodicRevival()
    {
        return IsAdTime();
    }

    //OFFER EXPERT REVIVAL

    private void OfferExpertRevivalForVideo()
    {
        AnalyticsService.Report("Expert_Revival_Offered_By_Video");
        ShowRevivalPopUp_Video();
        LAST_AD_TYPE = FullScreenAdType.REVIVAL;
    }

    
    //OFFER PERIODIC REVIVAL

	private void OfferPeriodicRevivalForVideo()
    {
        AnalyticsService.Report("Periodic_Revival_Offered_By_Video");
        IsPeriodicVideoRevivalPending = true;
        LAST_AD_TYPE = FullScreenAdType.REVIVAL;
    }


    //SHOW INTERSTITIAL AD

    private void ShowInterstitialAd()
    {
        IsInterstitialAdPending = true;
        LAST_AD_TYPE = FullScreenAdType.INTERSTITIAL;
    }



    //SHOW VIDEO REVIVAL POPUP

    private void ShowRevivalPopUp_Video()
    {
        // Both texts are looked up through Localize by the Messages member names; the popup type
        // REVIVAL drives what it offers.
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)), Notification.TYPE.REVIVAL);
    }

    /// <summary>
    /// With 2 games and 45 s it is false; with 1 game and 61 s it is true through the 60-second
    /// clause.
    /// </summary>
    private bool IsAdTime()
    {
        return (LAST_AD_GAME_COUNTER >= MINIMUM_GAME_WAIT_FOR_AD &&
            LAST_AD_TIME_COUNTER >= MINIMUM_TIME_WAIT_FOR_AD)
            || LAST_AD_TIME_COUNTER >= MAXIMUM_TIME_WAIT_FOR_AD;
    }

    /// <summary>
    /// Also false when ads were removed by purchase, so callers outside this class get the same
    /// rule.
    /// </summary>
    public bool IsVideoAvailable()
    {
        if (IsRemovedAd())
            return false;
        return AdManager.IsAvailableRewardVideo();
    }
        
    private bool IsInterstitialAvailable()
    {
        return AdManager.IsAvailableInterstitial();
    }
    

    private bool IsRemovedAd()
    {
        return IStore.IsPurchased(".removead");
    }

    private int CurrentScore()
    {
        return ScoreManager.score;
    }

    /// <summary>
    /// Reads the stored best score for the current mode as a string and parses it; any unlisted
    /// mode yields 0, so only the 50-point minimum applies.
    /// </summary>
    private int BestScore()
    {
        if (GameModeManager.GAME_MODE == "classic") {
            return int.Parse(Stat.GetBestScoreClassicMode());
        }
        else if (GameModeManager.GAME_MODE == "reverse") {
            return int.Parse(Stat.GetBestScoreReverseMode());
        }
        else if (GameModeManager.GAME_MODE == "flat") {
            return int.Parse(Stat.GetBestScoreFlatMode());
        }
        else if (GameModeManager.GAME_MODE == "one_chance") {
            return int.Parse(Stat.GetBestScoreOneChanceMode());
        }
        else if (GameModeManager.GAME_MODE == "vanish") {
            return int.Parse(Stat.GetBestScoreVanishMode());
        }
        else if (GameModeManager.GAME_MODE == "slash") {
            return int.Parse(Stat.GetBestScoreSlashMode());
        }
        else if (GameModeManager.GAME_MODE == "flip") {
            return int.Parse(Stat.GetBestScoreFlipMode());
        }
        else if (GameModeManager.GAME_MODE == "spike") {
            return int.Parse(Stat.GetBestScoreSpikeMode());
        }
        else if (GameModeManager.GAME_MODE == "multiple") {
            return int.Parse(Stat.GetBestScoreMultipleMode());
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Delegates to Manage, which reloads the gameplay scene.
    /// </summary>
    void ReturnToMenu()
    {
        Manage.Instance.ReturnToMenu();
    }

    /// <summary>
    /// Static so it can be called without an instance; it acts only when the removal item is owned.
    /// </summary>
    public static void CheckToRemoveAd()
    {
        if (IStore.IsPurchased(".removead"))
        {
            AdManager.HideBannerAd();
            PurchaseManager.Instance.CheckToHideRemoveAd();
        }
    }

    /// <summary>
    /// Clears counters and flags before showing, so a watched video counts as the last ad.
    /// </summary>
    public void ShowVideoAd(VideoType TYPE)
    {   
        ResetCounter();
        ResetFlags();
        AdManager.Show(AdType.RewardVideo, TYPE);
    }
}
