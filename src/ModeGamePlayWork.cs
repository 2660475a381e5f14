/*
 * Builds the gameplay scene for one game mode and labels it. Awake reads the mode name stored in
 * PlayerPrefs under "modePrefab" and activates the one matching stair manager among nine. Start
 * then destroys the other eight, fills the mode label from GameModeManager.GAME_MODE, and may
 * start play at once. The label and auto-start read static GameModeManager state, which
 * ModeSelect's buttons set before returning here. Awake must finish before Start for the chosen
 * manager to be the one left standing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeGamePlayWork : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake; any later instance leaves it pointing at the first
	/// one.
	/// </summary>
	public static ModeGamePlayWork Instance;

    /// <summary>
    /// Needs at least nine entries, indexed by mode in this order: classic 0, reverse 1, flat 2,
    /// one_chance 3, vanish 4, slash 5, flip 6, spike 7, multiple 8. With fewer, a matching mode
    /// throws IndexOutOfRangeException.
    /// </summary>
    public GameObject[] stairManagerPerMode;

    public GameObject GameModeSelectButton;
    /// <summary>
    /// Shows the localized name of the current mode; it is emptied when play auto-starts or when
    /// the mode is not recognised.
    /// </summary>
    public TextMesh modeSelectText;

    private void Awake()
    {
		// A second instance does not replace Instance and is not destroyed, so Instance always
		// refers to the earliest one.
		if (Instance == null) {
			Instance = this;
		}
        // Each branch activates exactly one manager and deactivates the other eight. Inactive
        // objects receive no Update, so the unused managers stay idle until Start destroys them.
        // If the stored name matches none of the nine, no SetActive call is made and every manager
        // keeps the active state it had in the scene. For example, "flip" activates index 6 only.
        if (PlayerPrefs.GetString("modePrefab") == "classic") {
            stairManagerPerMode[0].SetActive(true);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        }else if (PlayerPrefs.GetString("modePrefab") == "reverse") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(true);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "flat") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(true);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "one_chance") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(true);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "vanish") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(true);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "slash") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(true);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "flip") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(true);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "spike") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(true);
            stairManagerPerMode[8].SetActive(false);
        } else if (PlayerPrefs.GetString("modePrefab") == "multiple") {
            stairManagerPerMode[0].SetActive(false);
            stairManagerPerMode[1].SetActive(false);
            stairManagerPerMode[2].SetActive(false);
            stairManagerPerMode[3].SetActive(false);
            stairManagerPerMode[4].SetActive(false);
            stairManagerPerMode[5].SetActive(false);
            stairManagerPerMode[6].SetActive(false);
            stairManagerPerMode[7].SetActive(false);
            stairManagerPerMode[8].SetActive(true);
        }
    }

    // Use this for initialization
    void Start () {
        // Reads the same PlayerPrefs key again and destroys every manager except the one activated
        // in Awake. Destroy takes effect at the end of the frame. An unrecognised name destroys
        // nothing, so all nine objects remain.
        if (PlayerPrefs.GetString("modePrefab") == "classic")
        {
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "reverse") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "flat") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "one_chance") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "vanish") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "slash") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "flip") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[7]);
            Destroy(stairManagerPerMode[8]);
        } else if (PlayerPrefs.GetString("modePrefab") == "spike") {
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[8]);
        }
        // A separate if rather than another else-if. It behaves the same, because the stored
        // string can equal only one mode name.
        if (PlayerPrefs.GetString("modePrefab") == "multiple"){
            Destroy(stairManagerPerMode[0]);
            Destroy(stairManagerPerMode[1]);
            Destroy(stairManagerPerMode[2]);
            Destroy(stairManagerPerMode[3]);
            Destroy(stairManagerPerMode[4]);
            Destroy(stairManagerPerMode[5]);
            Destroy(stairManagerPerMode[6]);
            Destroy(stairManagerPerMode[7]);
        }
        // The label is written first, so with auto-start on it is set and then cleared again on
        // the same frame.
        ModeNameShow();
        AutoStartPlay();
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Runs from Start. AUTO_START is set to true by ModeSelect.Back when a mode is picked, so
    /// choosing a mode leads straight into play here.
    /// </summary>
    public void AutoStartPlay()
    {
        if (GameModeManager.AUTO_START)
        {
            // The label is cleared before play begins, so the mode name is not visible during
            // play.
            DeleteGameNameText();
            Manage.Instance.DoPlay(0);
        }
    }

    public void ModeNameShow()
    {
        // Each localization key equals the mode name itself. Add any new mode here as well as in
        // Awake, in Start and in ModeSelect, or its label is left empty.
        if (GameModeManager.GAME_MODE == "classic")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("classic");
        }
        else if (GameModeManager.GAME_MODE == "reverse")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("reverse");
        }
        else if (GameModeManager.GAME_MODE == "flat")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("flat");
        }
        else if (GameModeManager.GAME_MODE == "one_chance")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("one_chance");
        }
        else if (GameModeManager.GAME_MODE == "vanish")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("vanish");
        }
        else if (GameModeManager.GAME_MODE == "slash")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("slash");
        }
        else if (GameModeManager.GAME_MODE == "flip")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("flip");
        }
        else if (GameModeManager.GAME_MODE == "spike")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("spike");
        }
        else if (GameModeManager.GAME_MODE == "multiple")
        {
            modeSelectText.text = Localize.Instance.GetTextValue("multiple");
        }
        else
        {
            // An unknown or unset GAME_MODE leaves the label empty rather than keeping stale text.
            DeleteGameNameText();
        }
    }

    /// <summary>
    /// Used both by ModeNameShow for unknown modes and by AutoStartPlay before play.
    /// </summary>
    public void DeleteGameNameText()
    {
        modeSelectText.text = string.Empty;
    }
}
