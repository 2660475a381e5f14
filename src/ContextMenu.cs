/*
 * Drives the main menu UI. On Awake it registers the first instance as the static Instance, shows
 * the menu ruby panel, writes the "vc" balance into both ruby labels and places the fortune wheel.
 * HideMenu starts the Hiding coroutine. Hiding turns the menu panels off at once and runs
 * half-second zoom, fade and move animations. After waiting PV.P5 it reports completion through
 * the callback and disables the animated objects. SetButtons and Check25RubyButtonToShow act
 * through Instance and can be called again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextMenu : MonoBehaviour
{
    /// <summary>
    /// Set only by the first ContextMenu to wake; later ones leave it unchanged.
    /// </summary>
    public static ContextMenu Instance;
    public Canvas UICanvas;
    public GameObject play;
    public GameObject logoP1;
    public GameObject logoP2;
    public GameObject menu;
    public GameObject tutorial;
    public GameObject tutorialHand;
    public GameObject hsHolder;
    public GameObject hsIcon;
    public GameObject gameOverScore;
    public GameObject gameModesSR;
    public TextMesh gameModeTM;
    public GameObject ScoreMenu;
    public GameObject RubyInfo;
    public GameObject RubyInfoMenu;
    public GameObject fortuneWheel;
    public GameObject gameModes;
    public GameObject priodicRevival;
    public GameObject coinPriodicRevival;
    public GameObject facebookConnect;
    public GameObject fb25RubyImage;
    public GameObject facebookFriendList;
    public GameObject facebookGiftPopup;
    public GameObject settings;
    public GameObject moreGames;

    public CelebrationParticleSystem hsParticle;
    public Image UIRuby;
    public Image UISound;
    public Image UISettings;
    public Text UIRubyBalance;
    public TextMesh MenuRubyBalance; //Ruby Balance which is shown in menu

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        RubyInfo.SetActive(false);
        RubyInfoMenu.SetActive(true);
        // Both labels read the same "vc" balance, so they start equal.
        UIRubyBalance.text = IStore.GetBalance("vc").ToString();
        MenuRubyBalance.text = IStore.GetBalance("vc").ToString();
        // With the default false the revival button starts hidden, so the wheel position then
        // depends only on coinPriodicRevival.
        SetButtons();
    }

    void Start()
    {
        SoundManager.Instance.CheckSound();

        // GetTotalGamePlayed returns a string, and int.Parse throws if it is not numeric; a count
        // of zero or less hides the game-over score.
        if (int.Parse(Stat.GetTotalGamePlayed()) <= 0)
        {
            gameOverScore.SetActive(false);
        }

        // Shrinks the best-score percentage parent to zero scale almost at once; HideMenu later
        // zooms it back or deactivates it.
        StartCoroutine(Actions.ZoomTo(ScoreManager.Instance.UIBestScorePercentageParent, PV.V_0_0_0, 0.01f));
        Check25RubyButtonToShow();
    }

    public void SetButtons(bool showPriodicRevival = false)
    {
        Instance.priodicRevival.SetActive(showPriodicRevival);
        // Either revival button being active picks the revival position; for example,
        // showPriodicRevival false with coinPriodicRevival active still uses
        // V_SPIN_WITH_REVIVAL_BUTTON.
        if (priodicRevival.activeSelf || coinPriodicRevival.activeSelf)
            fortuneWheel.transform.localPosition = PV.V_SPIN_WITH_REVIVAL_BUTTON;
        else
            fortuneWheel.transform.localPosition = PV.V_SPIN_ONLY;
    }

    public void HideMenu(System.Action<bool> isHidden)
    {
        // isHidden receives true only after Hiding's half-second wait, while the best-score check
        // below runs immediately.
        StartCoroutine(Hiding(isDone =>
        {
            isHidden(isDone);
        }));
        // A per-mode high score of 30 or more outside the tutorial zooms the percentage parent to
        // full scale over 0.75 s; otherwise it is deactivated.
        if (ScoreManager.Instance.GetHighScorePerMode() >= 30 && GlobalData.isInTutorial == false)
            StartCoroutine(Actions.ZoomTo(ScoreManager.Instance.UIBestScorePercentageParent, PV.V_1_1_1, .75f));
        else
            ScoreManager.Instance.UIBestScorePercentageParent.SetActive(false);
    }

    System.Collections.IEnumerator Hiding(System.Action<bool> isDone)
    {
        gameModes.SetActive(false);
        RubyInfoMenu.SetActive(false);
        ScoreMenu.SetActive(false);
        fortuneWheel.SetActive(false);
        coinPriodicRevival.SetActive(false);
        priodicRevival.SetActive(false);
        facebookConnect.SetActive(false);
        settings.SetActive(false);
        moreGames.SetActive(false);
        menu.SetActive(false);

        // Each ball's mesh parent zooms to unit scale over the same half second as the fades and
        // moves.
        for (int i = 0; i < BallManager.Instance.balls.Length; i++)
        {
            StartCoroutine(Actions.ZoomTo(BallManager.Instance.balls[i].ballMeshParent, PV.V_1_1_1, .5f));
        }
        StartCoroutine(Actions.FadeTo(logoP1, -1, .5f));
        StartCoroutine(Actions.FadeTo(logoP2, -1, .5f));
        StartCoroutine(Actions.FadeTo(play, -1, .5f));
        // The friend list and gift popup move along opposite vertical vectors over 0.5 s.
        StartCoroutine(Actions.Move(facebookFriendList, new Vector2(0, -850), .5f));
        StartCoroutine(Actions.Move(facebookGiftPopup, new Vector2(0, 850), .5f));
        // The animations run as separate coroutines, so this 0.5 s wait lets them finish before
        // their objects are deactivated below.
        yield return PV.P5;
        isDone(true);
        RubyInfo.SetActive(true);
        coinPriodicRevival.SetActive(false);
        priodicRevival.SetActive(false);
        menu.SetActive(false);
        logoP1.SetActive(false);
        logoP2.SetActive(false);
        // Disables the play object's parent rather than play itself.
        play.transform.parent.gameObject.SetActive(false);
        ScoreManager.Instance.UIGameOverScore.gameObject.SetActive(false);
        ScoreManager.Instance.UIGameOverHighScore.gameObject.SetActive(false);
        yield return null;
    }

    public void Check25RubyButtonToShow()
    {
        // Hides the image when the stored flag is true; when it is false, the image keeps its
        // current state.
        if (PlayerPrefsX.GetBool("show_fb25ruby_button"))
            Instance.fb25RubyImage.SetActive(false);
    }


}
