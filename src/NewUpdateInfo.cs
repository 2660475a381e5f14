/*
 * Shows an update notice once per app version. Awake hides the panel and builds a PlayerPrefs key
 * from the bundle identifier and version. Start then shows the panel if isNewUpdate reports that
 * key as unseen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewUpdateInfo : MonoBehaviour
{
    public static NewUpdateInfo Instance;
    public string BUNDLE_VERSION;

    public GameObject UpdateInfo;
    public GameObject UpdatePanel;
    public static bool isOpen = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        } 

        UpdateInfo.SetActive(false);
        BUNDLE_VERSION = Application.bundleIdentifier + "-" + Application.version; 
    }

    void Start()
    {
        if(isNewUpdate())
        { 
            ShowUpdateInfo();
        }
    }

    public void ShowUpdateInfo()
    {
        isOpen = true;      
        UpdateInfo.SetActive(true);
    }

    public void CloseUpdateInfo()
    { 
        StartCoroutine(Actions.ZoomTo(UpdatePanel, PV.V_0_0_0, 0.5f));
        StartCoroutine(CloseAll(0.5f));
        // isOpen is cleared at once, before the panel hides, so Navigation stops sending Escape
        // here.
        isOpen = false;
    }

    IEnumerator CloseAll(float duration)
    {
        float t = 0;

        // t grows by deltaTime/duration, so with 0.5 the loop lasts about 0.5 seconds, matching
        // the zoom.
        while (t < 1)
        { 
            t += Time.deltaTime / duration;

            yield return null;
        }

        UpdateInfo.SetActive(false);
    } 

    public bool isNewUpdate()
    { 
        // GetInt returns 0 for a missing key, so the first check per version returns true and
        // stores 1. Every later call returns false, even in the same run.
        if (PlayerPrefs.GetInt(BUNDLE_VERSION) == 0)
        { 
            PlayerPrefs.SetInt(BUNDLE_VERSION, 1);
            return true;
        }

        return false;
    } 
}
