/*
 * Runs the gameplay scene's flow: starting play, the tutorial, game over, pause and revive. Start
 * resets the UI and flags and preloads ruby particles. If isToRevival was set before the scene
 * loaded, Start also schedules DoRevive. DoPlay and DoTutorial set GlobalData.isInGamePlay only
 * once the menu has finished hiding. AdExpert's time counter and Obstacles both key off that flag.
 * DoGameOver saves results and either reloads the scene or hands control to AdExpert, which
 * reloads it itself.
 */
using com.ralvetro.services.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class Manage : MonoBehaviour
{
    public static Manage Instance;
    /// <summary>
    /// Static so it survives the scene reload; Start consumes and clears it.
    /// </summary>
    public static bool isToRevival;
    public static bool isRevivalScene;
    public GameObject rubyEffectsParent;
    public GameObject rubyEffectParticle;
    public List<GameObject> rubyParticleList = new List<GameObject>();

    void Awake()
    {
        // The first instance stays; a later one does not replace it.
        if (Instance == null) {
            Instance = this;
        }
        isRevivalScene = false;
    }

    void Start () {
        DoReset();
        // Three ruby particle objects are pooled under rubyEffectsParent into rubyParticleList.
        ObjectPool.PreloadObjects(3, rubyEffectParticle, rubyEffectsParent.transform, rubyParticleList);
        if (isToRevival) {
            isToRevival = false;
            // Invoked by name, so the method must keep the name DoRevive.
            Invoke ("DoRevive", 0.2f);
        }
    }

    /// <summary>
    /// score is 0 for a new game; DoRevive passes the saved last score to continue from it.
    /// </summary>
    public void DoPlay(int score = 0){
        ModeGamePlayWork.Instance.DeleteGameNameText();
        // A first-time player is routed into the tutorial instead.
        if (Stat.IsFirstTime()) {
            DoTutorial();
            return;
        }
        // isPlayed stops a second start of the same round.
        if (GamePlay.Instance.isPlayed)
            return;
        AnalyticsService.Report("Scene_Game_Play " + GameModeManager.GAME_MODE);      
        ScoreManager.score = score;
        GamePlay.Instance.isPlayed = true;
        // A revived game neither counts as a new play nor restarts the seconds counter; the
        // revival flag is consumed here.
        if (!GlobalData.isInRevivalScene) {
            Stat.SetGamePlayCounts ();
            Stat.Instance.CountSeconds ();
        }
        if (GlobalData.isInRevivalScene) {
            GlobalData.isInRevivalScene = false;
        }
        BallManager.Instance.DoJump (GamePlay.Instance.currentNode);
        // Gameplay flags are set only after the menu reports it is hidden, so no play time is
        // counted during the transition.
        ContextMenu.Instance.HideMenu ((isHidden) => {
            if (isHidden) {
                GlobalData.isInGamePlay = true;
                StairManager.Instance.ActiveStairsBody ();
                // In one_chance mode a revived game opens the pause popup right away and clears
                // isInRevive.
                if (GameModeManager.GAME_MODE == "one_chance") {
                    if (GlobalData.isInRevive) {
                        Instance.DoPause ();
                        GlobalData.isInRevive = false;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Same guard as DoPlay; the ruby UI is hidden and the current node is stored as the tutorial
    /// node.
    /// </summary>
    public void DoTutorial(){
        if (GamePlay.Instance.isPlayed)
            return;
        AnalyticsService.Report("Scene_Tutorial");
        ModeGamePlayWork.Instance.DeleteGameNameText();
        GamePlay.Instance.isPlayed = true;
        GamePlay.Instance.isAvailableToTap = false;
        ContextMenu.Instance.UIRuby.gameObject.SetActive (false);
        ContextMenu.Instance.UIRubyBalance.gameObject.SetActive(false);
        GamePlay.Instance.tutorialNode = GamePlay.Instance.currentNode;
        GlobalData.isInTutorial = true;
        BallManager.Instance.DoJump (GamePlay.Instance.currentNode);
        ContextMenu.Instance.HideMenu ((isHidden) => {
            if (isHidden) {
                GlobalData.isInGamePlay = true;
                ContextMenu.Instance.tutorial.SetActive (true);
                StairManager.Instance.ActiveStairsBody ();
            }
        });
    }

    /// <summary>
    /// The current stair and jump durations are copied into the LAST_ values so a revive can
    /// restore this difficulty through Difficulty.GetLastDifficulty.
    /// </summary>
    public void DoGameOver(){
        AnalyticsService.ReportScore(ScoreManager.score);
        Stat.SetScore ();
        Stat.Instance.StopCountingSeconds ();
        Difficulty.LAST_MIN_STAIR_MOVE_DURATION = Difficulty.MIN_STAIR_MOVE_DURATION;
        Difficulty.LAST_MAX_STAIR_MOVE_DURATION = Difficulty.MAX_STAIR_MOVE_DURATION;
        Difficulty.LAST_BALL_JUMP_DURATION = Difficulty.BALL_JUMP_DURATION;
        GlobalData.isInGameOver = true;
        GlobalData.isInGamePlay = false;
        ScoreManager.SaveLastScore ();
        GameModeManager.AUTO_START = false;
        ScoreManager.Instance.OneTimeWowPopUps ();
        // A pending wow popup takes precedence over both the rating prompt and any ad.
        if (ScoreManager.timeToShowWow){
            ScoreManager.timeToShowWow = false;
            ReturnToMenu ();
            return;
        }
        RateApp.CheckForReviewApp ();
        // When the rating prompt is due, no ad logic runs for this game over.
        if (RateApp.isNeedToShow) {
            ReturnToMenu ();
        } else {
            AdExpert.instance.ShowFullScreenAdIfAppropriate ();
        }
    }

    public void ReturnToMenu(){
        // In spike mode the load is requested once per ball: after 0.75 s for a ball dead by
        // spike, immediately otherwise.
        if (GameModeManager.GAME_MODE == "spike") {
            for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
                if (BallManager.Instance.balls [i].deadBySpike) {
                    Navigation.Instance.LoadLevelWithWait (Navigation.LEVEL.GAMEPLAY, 0.75f);
                } else {
                    Navigation.Instance.LoadLevel (Navigation.LEVEL.GAMEPLAY);
                }
            }
        } else
            Navigation.Instance.LoadLevel (Navigation.LEVEL.GAMEPLAY);
    }

    public void DoReset(){
        ScoreManager.Instance.SetScoreToGameOverUI ();
        ScoreManager.SaveLastScore ();
        ScoreManager.Instance.SaveHighScore ();
        GlobalData.isInGameOver = false;
        GlobalData.isInGamePlay = false;
        GlobalData.isInTutorial = false;
    }

    /// <summary>
    /// A time scale of 0 stops everything driven by Time.deltaTime, including AdExpert's counter.
    /// </summary>
    public void DoPause(){
        Notification.Notify.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.paused)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)), Notification.TYPE.PAUSE);
        GlobalData.isInPause = true;
        Time.timeScale = 0;
    }

    public void DoResume(){
        Time.timeScale = 1;
    }
        
    /// <summary>
    /// These flags make the next game over skip ad logic and make AdServer play the revival video
    /// after the reload.
    /// </summary>
    public void DoRevive(){
		AdExpert.isVideoAdPending = true;
        AdExpert.alreadyInRevival = true;
        AnalyticsService.Report("Scene_Revival_Game_Play");
        GlobalData.isInRevivalScene = true;
        GlobalData.isInRevive = true;
        Difficulty.GetLastDifficulty ();
        ModeGamePlayWork.Instance.DeleteGameNameText();
        DoPlay(ScoreManager.GetLastScore());
    }

    public void CancleTutorial(){
        GlobalData.isInGamePlay = false;
        Navigation.Instance.LoadLevel (Navigation.LEVEL.GAMEPLAY);
    }

    /// <summary>
    /// Skipped when ads were removed by purchase or during the tutorial.
    /// </summary>
    public void ShowFeatureAd()
    {
        if (!IStore.IsPurchased (".removead") && !GlobalData.isInTutorial) {
            FeaturedAdUi.Show (0, true, 0);
        }
    }
}
