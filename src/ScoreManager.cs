/*
 * Tracks the running score of a round and turns it into on-screen feedback and stored records.
 * IncreaseScore adds a point and asks SocialService to check achievements. While
 * GlobalData.isInGamePlay is set, Update compares that score with the stored high score for the
 * mode named by GameModeManager.GAME_MODE and animates milestone pop-ups. At round end,
 * SaveHighScore and SetScoreToGameOverUI fill the game-over texts, and static helpers store the
 * last score, grant currency and show a one-time pop-up per mode. High scores live in PlayerPrefs
 * under one key per mode, read through static getters that SocialService also uses at login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Linq.Expressions;

using static Notification;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake becomes the shared one; later instances leave it unchanged.
    /// </summary>
    public static ScoreManager Instance = null;

    /// <summary>
    /// Set when the once-per-mode pop-up opens and cleared again every time a ScoreManager wakes.
    /// </summary>
    public static bool timeToShowWow;

    /// <summary>
    /// Static, so the running score is shared across instances and read directly by SocialService
    /// for its exact-score achievement lookups.
    /// </summary>
    public static int score;
    public static int lastScore;

    public Text UIGamePlayScore;

    public TextMesh UIGameOverScoreName;
    public TextMesh UIGameOverHighScoreName;
    public TextMesh UIGameOverScore;
    public TextMesh UIGameOverHighScore;

    /// <summary>
    /// A progress bar toward the mode's best score, plus two pop-ups: one for the 25, 50 and 75
    /// percent marks and one for passing the record.
    /// </summary>
    public GameObject UIBestScorePercentageParent;
    public Image UIBestScoreLoadingBar;
    public Text UIBestScore;
    public GameObject UIPopUpPercentageParent;
    public Image UIPopUpPercentageBG;
    public Text UIPopUpPercentageText;
    public GameObject UIPopUpNewRecordParent;
    public Image UIPopUpNewRecordBG;
    public Text UIPopUpNewRecordText;

    /// <summary>
    /// Highest milestone already announced; nothing in this class lowers it, so each milestone pops
    /// up at most once while this instance lives.
    /// </summary>
    private int lastPercentage;

    /// <summary>
    /// Each getter reads its mode's key from PlayerPrefs and yields 0 when nothing has been stored
    /// yet. The one-chance key spells the mode with a hyphen, unlike the mode string "one_chance",
    /// so SaveHighScore must write the same spelling.
    /// </summary>
    public static int highScoreClassicMode
	{
		get {return PlayerPrefs.GetInt("key_hs");}
	}

    public static int highScoreReverseMode
	{
		get {return PlayerPrefs.GetInt("key_hs_reverse");}
	}

    public static int highScoreFlatMode
	{
		get {return PlayerPrefs.GetInt("key_hs_flat");}
	}

    public static int highScoreVanishMode
	{
		get {return PlayerPrefs.GetInt("key_hs_vanish");}
	}

    public static int highScoreSlashMode
	{
		get {return PlayerPrefs.GetInt("key_hs_slash");}
	}

    public static int highScoreOneChanceMode
	{
		get {return PlayerPrefs.GetInt("key_hs_one-chance");}
	}

    public static int highScoreFlipMode
	{
		get {return PlayerPrefs.GetInt("key_hs_flip");}
	}

    public static int highScoreSpikeMode
	{
		get {return PlayerPrefs.GetInt("key_hs_spike");}
	}

    public static int highScoreMultipleMode
	{
		get {return PlayerPrefs.GetInt("key_hs_multiple");}
	}

    
    /// <summary>
    /// Registers the shared instance and clears timeToShowWow, so a freshly woken manager starts
    /// with no pending pop-up.
    /// </summary>
    void Awake()
    {
		if (Instance == null) 
		{
			Instance = this;
		}

        timeToShowWow = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Milestone tracking runs only during play, so menus and the game-over screen trigger no
        // pop-ups.
        if (GlobalData.isInGamePlay)
        {
            UpdateBestScorePercentage();
        }
    }

    /// <summary>
    /// Maps the current mode string to its stored record; any unrecognised mode falls back to the
    /// classic record.
    /// </summary>
    public int GetHighScorePerMode()
    {
        if (GameModeManager.GAME_MODE == "classic")
        {
            return highScoreClassicMode;
        }
        else if (GameModeManager.GAME_MODE == "reverse")
        {
            return highScoreReverseMode;
        }
        else if (GameModeManager.GAME_MODE == "flat")
        {
            return highScoreFlatMode;
        }
        else if (GameModeManager.GAME_MODE == "vanish")
        {
            return highScoreVanishMode;
        }
        else if (GameModeManager.GAME_MODE == "slash")
        {
            return highScoreSlashMode;
        }
        else if (GameModeManager.GAME_MODE == "one_chance")
        {
            return highScoreOneChanceMode;
        }
        else if (GameModeManager.GAME_MODE == "flip")
        {
            return highScoreFlipMode;
        }
        else if (GameModeManager.GAME_MODE == "spike")
        {
            return highScoreSpikeMode;
        }
        else if (GameModeManager.GAME_MODE == "multiple")
        {
            return highScoreMultipleMode;
        }
        else
        {
            return highScoreClassicMode;
        }
    }

    /// <summary>
    /// Fills the bar with the score's share of the record. It announces a milestone when that share
    /// lands exactly on 25, 50, 75 or 100; values in between only move the bar.
    /// </summary>
    public void UpdateBestScorePercentage()
    {
        // A hidden bar means no tracking, including after the new-record pop-up has moved the bar
        // away.
        if (UIBestScorePercentageParent.activeSelf)
        {
            // The record is passed plus one, so the second argument is at least 1 even before any
            // record exists.
            float _percentage = CMath.GetPercentage(score, GetHighScorePerMode() + 1);
            // The percentage is on a 0–100 scale and fillAmount expects 0–1; for example, 50
            // becomes a half-filled bar.
            UIBestScoreLoadingBar.fillAmount = _percentage / 100;

            // Exact float equality means a milestone is caught only when the percentage hits it
            // precisely; a score step that jumps over the value shows no pop-up.
            if (_percentage == 25 || _percentage == 50 || _percentage == 75 || _percentage == 100)
            {
                // Comparing with the last announced milestone stops the same mark from repeating
                // on every frame it stays reached.
                if (_percentage > lastPercentage)
                {
                    lastPercentage = (int)_percentage;
                    // 100 and above use the localized new-record pop-up; 25, 50 and 75 show the
                    // number with a percent sign, for example "50%".
                    if (_percentage >= 100)
                    {
                        StartCoroutine(ShowPercentagePopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.new_record)), UIPopUpNewRecordParent, UIPopUpNewRecordText, UIPopUpNewRecordBG));
                    }
                    else
                    {
                        StartCoroutine(ShowPercentagePopUp(_percentage.ToString() + "%", UIPopUpPercentageParent, UIPopUpPercentageText, UIPopUpPercentageBG));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Animates one pop-up in four timed stages: slide in while the background fades toward 1.5,
    /// settle at the origin, nudge to 20, then slide off to 300 while fading out. At the end it
    /// deactivates everything. Each stage starts an Actions coroutine with a 0.2 argument and then
    /// waits before the next.
    /// </summary>
    IEnumerator ShowPercentagePopUp(string text, GameObject parent, Text _text, Image _image)
    {
        // Parent, text and background are all switched on here because the final stage turns all
        // three off.
        parent.SetActive(true);
        _text.gameObject.SetActive(true);
        _image.gameObject.SetActive(true);
        _text.text = text;
        StartCoroutine(Actions.Move(parent, new Vector2(0f, -210f), 0.2f));
        StartCoroutine(Actions.FadeTo(_image, 1.5f, 0.2f));

        yield return PV.P2;
        StartCoroutine(Actions.Move(parent, Vector2.zero, 0.2f));

        yield return PV.S1;
        StartCoroutine(Actions.Move(parent, new Vector2(0f, 20f), 0.2f));

        yield return PV.P2;
        StartCoroutine(Actions.Move(parent, new Vector2(0f, 300f), 0.2f));

        // Only the new-record pop-up also moves the progress bar, to 1200 along y.
        if (parent == UIPopUpNewRecordParent)
        {
            StartCoroutine(Actions.Move(UIBestScorePercentageParent, new Vector2(0f, 1200f), 0.2f));
        }
        
        StartCoroutine(Actions.FadeTo(_image, 0f, 0.2f));

       yield return PV.P2;
       _text.gameObject.SetActive(false);
       _image.gameObject.SetActive(false);
       parent.SetActive(false);
    }

    
    /// <summary>
    /// Adds one point per call, shows it, and checks achievements afterwards so SocialService sees
    /// the new value. Because the score rises one point at a time, every exact threshold, such as 5
    /// in classic, is passed through.
    /// </summary>
    public void IncreaseScore()
    {
        score++;
        UIGamePlayScore.gameObject.transform.localScale = PV.V_1_1_1;
        UIGamePlayScore.text = score.ToString();

        SocialService.Instance.UnlockAchievementCheck();
	}

	/// <summary>
	/// Compares the round's score with the stored record for the current mode. Only when the score
	/// is strictly higher does it overwrite the record, report it to the leaderboard and keep it in
	/// _highScore for display. The celebration objects appear only when a previous record above 0
	/// existed, so the first score in a mode is saved silently. For example, a stored 12 and a
	/// score of 15 writes 15, shows the effect and displays 15; a score of 12 changes nothing and
	/// displays 12.
	/// </summary>
	public void SaveHighScore()
	{
        // Stays 0 for a mode not listed below, so the game-over record then reads 0.
        int _highScore = 0;

        if (GameModeManager.GAME_MODE == "classic")
        {
            _highScore = PlayerPrefs.GetInt("key_hs");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "classic");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "reverse")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_reverse");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_reverse", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "reverse");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "flat")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_flat");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_flat", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "flat");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "vanish")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_vanish");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_vanish", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "vanish");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "slash")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_slash");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_slash", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "slash");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "one_chance")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_one-chance");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_one-chance", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "one_chance");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "flip")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_flip");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_flip", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "flip");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "spike")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_spike");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_spike", score);
                if (_highScore > 0)
                {
                    ContextMenu.Instance.hsHolder.SetActive(true);
                    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "spike");
                _highScore = score;
            }
        }
        else if (GameModeManager.GAME_MODE == "multiple")
        {
            _highScore = PlayerPrefs.GetInt("key_hs_multiple");
            if (score > _highScore)
            {
                PlayerPrefs.SetInt("key_hs_multiple", score);
                if (_highScore > 0)
                {
				    ContextMenu.Instance.hsHolder.SetActive(true);
				    ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
                }
                SocialService.SetScore(score, "multiple");
                _highScore = score;
            }
        }

        // The label is localized; for listed modes the value shown is the larger of the stored
        // record and this round's score.
        UIGameOverHighScoreName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.best));
        UIGameOverHighScore.text = _highScore.ToString();

        // The gameplay best-score label is read back through GetHighScorePerMode, which already
        // sees the value just written.
        UIBestScore.text = GetHighScorePerMode().ToString();
    }

    /// <summary>
    /// Sets the localized label and the final score on the game-over screen; it does not touch the
    /// record.
    /// </summary>
    public void SetScoreToGameOverUI()
    {
		UIGameOverScoreName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score));
		UIGameOverScore.text = score.ToString();
    }

    /// <summary>
    /// Stored under a single key shared by all modes; GetLastScore returns 0 if it was never saved.
    /// </summary>
    public static void SaveLastScore()
    {
        PlayerPrefs.SetInt("lastScore", score);
    }

    public static int GetLastScore()
    {
        return PlayerPrefs.GetInt("lastScore");
    }

    /// <summary>
    /// Grants one unit of the "vc" currency and refreshes the balance label from the store.
    /// </summary>
    public static void GiveCurrency()
    {
        IStore.Give("vc", 1);
        ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance("vc").ToString();
    }

    /// <summary>
    /// Shows the wow pop-up once per mode when a round reaches 50. The flag key is the prefix
    /// joined directly to the mode string, and once set it blocks the pop-up for that mode from
    /// then on.
    /// </summary>
    public void OneTimeWowPopUps() {
        if (!PlayerPrefsX.GetBool("wow_pop_up_show" + GameModeManager.GAME_MODE) && score >= 50) {
            timeToShowWow = true;
	        Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share)), Messages.that_is_wonderful, TYPE.WOW);
            PlayerPrefsX.SetBool("wow_pop_up_show" + GameModeManager.GAME_MODE , true);
        }
    }
}
