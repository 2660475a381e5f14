/*
 * Drives a settings popup through the static Instance. ToggleSettings flips isSetting and reports
 * the new state through a callback. When closing, it moves the popup back to the position saved in
 * Start; when opening, it eases the popup in. It also shows or hides settingPanel. Neither branch
 * does anything while Actions.isBusy is set. CloseSetting acts only in the gameplay scene while
 * the popup is open.
 */
using System.Collections;
using System;
using static Notification;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TheNextFlow.UnityPlugins;



public class Settings : MonoBehaviour {
    public static Settings Instance;
    public static bool isSetting = false;

    /// <summary>
    /// The setting panel. for laoding button
    /// </summary>
    public GameObject settingPanel;

    public GameObject settingPopup;
    private Vector3 popUpTemPos;

    // Use this for initialization
    private void Awake () {
        if (Instance == null) {
            Instance = this;
        }
    }

    void Start () {
        isSetting = false;   
        popUpTemPos = settingPopup.transform.localPosition;
    }

    /// <summary>
    /// The callback runs before the popup starts moving, and is never called while Actions.isBusy
    /// is set.
    /// </summary>
    public void ToggleSettings (Action<bool> isSettingOn) {
        if (isSetting && !Actions.isBusy) {
            isSettingOn (false);
            isSetting = false;
            StartCoroutine (Actions.Move (settingPopup, popUpTemPos, 0.25f));
            settingPanel.SetActive (false);
        } else {
            if (!Actions.isBusy) {
                isSetting = true;
                isSettingOn (true);
                StartCoroutine (EaseEffect ());
                settingPanel.SetActive (true);
            }
        }
    }

    /// <summary>
    /// A two-step move: 0.5 s toward (30, 0, 0), a yield, then a 0.15 s move to a second target.
    /// </summary>
    IEnumerator EaseEffect () {
        StartCoroutine (Actions.Move (settingPopup, new Vector3 (30f, 0f, 0f), 0.5f));
        yield return PV.P5;
        StartCoroutine (Actions.Move (settingPopup, PV.V_0_0_0, 0.15f));
    }

    public void CloseSetting () {
        // Closing passes false to the callback, so the context menu's settings object is turned
        // back on.
        if (SceneManager.GetActiveScene ().buildIndex == (int)Navigation.LEVEL.GAMEPLAY && isSetting) {
            Instance.ToggleSettings ((isSettingClose) => {
                if (isSettingClose) {
                    ContextMenu.Instance.settings.SetActive (false);
                } else {
                    ContextMenu.Instance.settings.SetActive (true);
                }
            });
        }
    }
}
