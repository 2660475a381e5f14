/*
 * Drives one shared modal pop-up and a loading progress bar on a single canvas. OpenPopUp fills in
 * the title and description and picks which buttons and which icon are visible for the given TYPE.
 * It stores that type in CURRENT_ACTION and starts a zoom-in, and Submit later reads
 * CURRENT_ACTION to decide what confirming does. Closing runs the ClosingPopUp coroutine, which
 * hides the canvas and then invokes a callback, so follow-up work such as scene loads or revives
 * happens after the close finishes. isClicked blocks repeated Submit presses until that callback
 * clears it, and isOpened tells Navigation's Escape handling that a pop-up is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using com.ralvetro.services.Analytics;

public class Notification : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged, and other scripts
    /// reach the pop-up through it.
    /// </summary>
    public static Notification Notify;

    public GameObject canvas;
    /// <summary>
    /// Holds the type last passed to OpenPopUp; Submit and the plain ClosePopUp branch on it.
    /// </summary>
    public TYPE CURRENT_ACTION;
    public enum TYPE { ERROR, SUCCESS, RATE, REVIVAL, COIN_REVIVAL, ERROR_REVIVAL, PAUSE, WOW, EXIT };

    public Image NotificationPanel;
    public Text UIPopUpTitle;
    public Text UIPopUpDescription;
    public GameObject UIParentPopUp;
    public GameObject UIRateImage;
    public GameObject UIRevivalImage;
    public GameObject UICoinRevivalImage;
    public GameObject UISuccessImage;
    public GameObject UIErrorImage;
    public GameObject UIPAUSEImage;
    public GameObject UIWowImage;
    /// <summary>
    /// Indexed 0 to 3 by OpenPopUp, as is buttonTexts. Buttons 0 and 1 appear together with
    /// yes/resume and no labels, 2 appears alone with an ok or resume label, and 3 carries the
    /// share label beside 1.
    /// </summary>
    public GameObject[] buttons;
    public Text[] buttonTexts;

    public GameObject UIParentProgressBar;
    public GameObject UIProgressBarLoading;
    public Image UIProgressBarPanel;

    /// <summary>
    /// Set when Submit starts acting and cleared only inside the close callback, so taps during the
    /// close animation are ignored.
    /// </summary>
    bool isClicked = false;
    /// <summary>
    /// True from OpenPopUp until ClosingPopUp finishes; while it is false, ClosingPopUp skips its
    /// first zoom step.
    /// </summary>
    public bool isOpened = false;

    void Awake()
    {
        if (Notify == null)
        {
            Notify = this;
        } 
    }
    
    /// <summary>
    /// Runs the show animation and reports true through the callback once both zoom steps have
    /// finished, so the caller can start work behind the bar.
    /// </summary>
    public void ShowProgressBar(Action<bool> isShowing)
    {
        StartCoroutine(this.ShowingProgressBar((isShown) =>
        {
            isShowing(isShown);
        }));
    }

    public void HideProgressBar()
    {
        StartCoroutine(this.HidingProgressBar());
    }

    /// <summary>
    /// Every case sets all four buttons and all seven icons, because each pop-up reuses the same
    /// objects and any left untouched would keep the state of the previous pop-up.
    /// </summary>
    public void OpenPopUp(string title, string description, TYPE type)
    {
        isOpened = true;
        canvas.SetActive(true);
        // The background fade starts for every type, PAUSE included.
        StartCoroutine(Actions.FadeTo(NotificationPanel, 0.9f, 0.2f));

        UIPopUpTitle.text = title;
        UIPopUpDescription.text = description;

        switch (type)
        {
            case TYPE.SUCCESS:
                buttons[0].SetActive(false); 
                buttons[1].SetActive(false); 
                buttons[2].SetActive(true); 
                buttons[3].SetActive(false); 
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.SUCCESS;
                UISuccessImage.SetActive(true);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive (false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.ERROR:
                buttons[0].SetActive(false); 
                buttons[1].SetActive(false); 
                buttons[2].SetActive(true);
                buttons[3].SetActive(false); 
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            // Same layout as ERROR, but Submit loads the gameplay level once the pop-up has
            // closed.
            case TYPE.ERROR_REVIVAL:
                buttons[0].SetActive(false); 
                buttons[1].SetActive(false);
                buttons[2].SetActive(true); 
                buttons[3].SetActive(false); 
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR_REVIVAL;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.REVIVAL:
                buttons[0].SetActive(true); 
                buttons[1].SetActive(true); 
                buttons[2].SetActive(false); 
                buttons[3].SetActive(false); 
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.REVIVAL;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(true);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.COIN_REVIVAL:
                buttons[0].SetActive(true); 
                buttons[1].SetActive(true); 
                buttons[2].SetActive(false); 
                buttons[3].SetActive(false); 
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.COIN_REVIVAL;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(true);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.RATE:
                buttons[0].SetActive(true); 
                buttons[1].SetActive(true); 
                buttons[2].SetActive(false); 
                buttons[3].SetActive(false); 
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.RATE;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(true);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            // PAUSE skips the zoom-in and appears at full scale at once through ShowPopUpAtOnce;
            // its icon scale is reset here as well.
            case TYPE.PAUSE:
                buttons[0].SetActive(false); 
                buttons[1].SetActive(false); 
                buttons[2].SetActive(true); 
                buttons[3].SetActive(false); 
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                CURRENT_ACTION = TYPE.PAUSE;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(true);
                UIPAUSEImage.transform.localScale = PV.V_1_1_1;
                UIWowImage.SetActive(false);
                ShowPopUpAtOnce();
                break;
            // The only layout that pairs the share button (3) with the no button (1).
            case TYPE.WOW:
                buttons[0].SetActive(false); 
                buttons[1].SetActive(true); 
                buttons[2].SetActive(false); 
                buttons[3].SetActive(true);
                buttonTexts[3].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.WOW;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(true);
                StartCoroutine(ShowingPopUp());
                break;
            // EXIT reuses the error icon with a yes/no pair; Submit quits the application.
            case TYPE.EXIT:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.EXIT;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
        }
    } 

    /// <summary>
    /// Plain close used outside Submit. If timeScale is 0 it resumes first, and when CURRENT_ACTION
    /// is REVIVAL it returns to the menu right away instead of after the animation. The callback
    /// then clears the pause flag and isClicked.
    /// </summary>
    public void ClosePopUp()
    {
        if(Time.timeScale == 0) 
        {
            Manage.Instance.DoResume();
        }

        if(CURRENT_ACTION == TYPE.REVIVAL)
        { 
            Manage.Instance.ReturnToMenu();
        }

        StartCoroutine(this.ClosingPopUp((isClosed) =>
        {
            GlobalData.isInPause = false;
            isClicked = false;
        }));
    }

    /// <summary>
    /// Overload used by Submit; it only forwards the close result to done and leaves state resets
    /// to the caller.
    /// </summary>
    public void ClosePopUp(Action<bool> done)
    { 
        StartCoroutine(this.ClosingPopUp((isClosed) =>
        { 
            done(isClosed);
        }));
    }

    /// <summary>
    /// Acts on CURRENT_ACTION once per opening. Most cases do their work inside the close callback,
    /// so a scene load or revive happens after the pop-up is gone. PAUSE resumes and WOW shares
    /// before closing, and EXIT calls Application.Quit right after starting the close rather than
    /// in its callback.
    /// </summary>
    public void Submit()
    {
        if (!isClicked)
        {
            isClicked = true;

            switch (CURRENT_ACTION)
            {
                case TYPE.SUCCESS:
                    this.ClosePopUp((isClosed) =>
                    { 
                        isClicked = false;
                    });
                    break;
                case TYPE.ERROR:
                    this.ClosePopUp((isClosed) =>
                    {
                        isClicked = false;
                    });
                    break;
                case TYPE.ERROR_REVIVAL:
                    ClosePopUp((isClosed) =>
                    {
                        isClicked = false;
                        // The load starts after the canvas is hidden, and Navigation ignores it if
                        // another load is already running.
                        Navigation.Instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
                    });
                    break;
                case TYPE.RATE:
                    this.ClosePopUp((isClosed) =>
                    {
                        AnalyticsService.Report("Rated");
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralvetro.dropple");
                        isClicked = false;
                        RateApp.isNeedToShow = false;
                    });
                    break;
                case TYPE.REVIVAL:
                    ClosePopUp((isClosed) =>
                    { 
                        AnalyticsService.Report("Expert_Revival_Took_By_Video");
                        // The static flag is set before ReturnToMenu runs, so it is already true
                        // during that call.
                        Manage.isToRevival = true;
                        Manage.Instance.ReturnToMenu(); 
                        isClicked = false;
                    });
                    break;
                case TYPE.COIN_REVIVAL:
                    ClosePopUp((isClosed) =>
                    {
                        AnalyticsService.Report("Expert_Revival_Took_By_Coin");
                        // Deducts AdExpert.MINIMUM_CURRENCY_FOR_REVIVAL of the "vc" currency
                        // before DoRevive is called.
                        IStore.Take("vc", AdExpert.MINIMUM_CURRENCY_FOR_REVIVAL);
                        Manage.Instance.DoRevive();
                        isClicked = false; 
                    });
                    break;
                case TYPE.PAUSE:
                    // Resumes before the close animation starts, so gameplay runs again while the
                    // pop-up shrinks.
                    Manage.Instance.DoResume();
                    ClosePopUp((isClosed) =>
                    {
                        GlobalData.isInPause = false;
                        isClicked = false;
                    });
                    break;     
                case TYPE.WOW:

                    // Shares the current mode's high score before the pop-up starts closing.
                    FBActionHandler.Instance.ShareScoreOnFB(ScoreManager.Instance.GetHighScorePerMode(), GameModeManager.GAME_MODE);

                    ClosePopUp((isClosed) =>
                    {
                        isClicked = false; 
                    });
                    break;
                case TYPE.EXIT:
                    ClosePopUp((isClosed) =>
                    {
                        GlobalData.isInPause = false;
                        isClicked = false;
                    });
                    Application.Quit(); 
                    break;
            }
        }

    }

    /// <summary>
    /// Used only by PAUSE: shows the canvas and sets the panel color and pop-up scale directly
    /// instead of animating them.
    /// </summary>
    void ShowPopUpAtOnce()
    {
        canvas.SetActive(true);

        NotificationPanel.color = Colors.Alpha(NotificationPanel.color, 220);

        UIParentPopUp.transform.localScale = PV.V_1_1_1;
    }

    IEnumerator ShowingProgressBar(Action<bool> isShown)
    {
        canvas.SetActive(true);
        StartCoroutine(Actions.FadeTo(NotificationPanel, 0.9f, 0.2f));

        UIParentProgressBar.SetActive(true);

        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_1P3_1P3_1P3, 0.2f));
        // Each zoom is started as its own coroutine, and this wait on PV.P2 keeps the two zoom
        // steps from overlapping.
        yield return PV.P2;

        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_1_1_1, 0.2f));
        yield return PV.P2;

        isShown(true);
    }

    /// <summary>
    /// Mirrors ShowingProgressBar: it zooms the loader, shrinks it to zero while fading the panel,
    /// and deactivates the bar only after the second wait. The canvas itself stays active.
    /// </summary>
    IEnumerator HidingProgressBar()
    {
        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_1P3_1P3_1P3, 0.2f));
        yield return PV.P2;

        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, Vector3.zero, 0.2f));
        StartCoroutine(Actions.FadeTo(UIProgressBarPanel, -0.1f, 0.2f));

        yield return PV.P2;

        UIParentProgressBar.SetActive(false);
    }

    /// <summary>
    /// Two-step zoom: it starts toward one scale, waits on PV.P2, then settles at PV.V_1_1_1
    /// without waiting for that last step.
    /// </summary>
    IEnumerator ShowingPopUp()
    {
        StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.V_1P3_1P3_1P3, 0.2f));
        yield return PV.P2;

        StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.V_1_1_1, 0.2f));
    }

    /// <summary>
    /// Shared close path for both ClosePopUp overloads, and it clears RateApp.isNeedToShow on every
    /// close. In the one_chance mode on the gameplay scene (build index 0), the animation is
    /// skipped and the canvas hides at once; in every other case it zooms out and fades the panel
    /// first. isOpened and the canvas are reset before isClosed(true), so callbacks see the pop-up
    /// as closed.
    /// </summary>
    IEnumerator ClosingPopUp(Action<bool> isClosed)
    {
        RateApp.isNeedToShow = false;

        if (GameModeManager.GAME_MODE == "one_chance")
        {
            if (SceneManager.GetActiveScene().buildIndex != (int)Navigation.LEVEL.GAMEPLAY)
            {
                // The first zoom runs only while the pop-up is marked open, but the wait after it
                // always runs.
                if (isOpened)
                {
                    StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.V_1P3_1P3_1P3, 0.2f));
                }

                yield return PV.P2;

                StartCoroutine(Actions.ZoomTo(UIParentPopUp, Vector3.zero, 0.2f));
                StartCoroutine(Actions.FadeTo(NotificationPanel, -0.1f, 0.2f));

                yield return PV.P2;
            } 
        }
        else
        {
            if (isOpened)
            {
                StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.V_1P3_1P3_1P3, 0.2f));
            }

            yield return PV.P2;

            StartCoroutine(Actions.ZoomTo(UIParentPopUp, Vector3.zero, 0.2f));
            StartCoroutine(Actions.FadeTo(NotificationPanel, -0.1f, 0.2f)); 

            yield return PV.P2;
        }

        isOpened = false;
        canvas.SetActive(false);
        isClosed(true);
        yield return null;         
    }
    
    /// <summary>
    /// Plays the shared button clip through SoundManager.
    /// </summary>
    public void ButtonSound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }
}
