/*
 * Handles scene changes, the fade overlay and the Android back key. Update moves the loadingPanel
 * alpha toward fadeDir every frame, so starting a load only needs to flip fadeDir with BeginFade
 * and wait. Each LoadLevel overload starts a Load coroutine that fades to opaque and then loads a
 * scene by name or build index. isInLoading blocks a second load until OnLevelWasLoaded clears it
 * and fades the new scene back in. Escape goes to the topmost open pop-up or state and falls back
 * to Back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

public class Navigation : MonoBehaviour
{
    public static Navigation Instance;
    public Image loadingPanel;
    /// <summary>
    /// Alpha change per second for the overlay, and also the number of seconds Load waits after
    /// BeginFade.
    /// </summary>
    public float fadeSpeed = 0.8f;
    bool isInLoading;
    /// <summary>
    /// Starts fully opaque and fading out, so a scene opens by revealing itself: at 0.8 per second,
    /// alpha goes from 1 to 0 in 1.25 seconds.
    /// </summary>
    float alpha = 1, fadeDir = -1;

    void Awake()
    { 
        if(Instance == null)
        {
            Init();
        }
    }

    void Init()
    {
        Instance = this;
    } 

    public void LoadLevel(string levelName)
    {
        StartCoroutine(Load(levelName));
    } 

    public void LoadLevel(LEVEL levelNo)
    {
        StartCoroutine(Load((int)levelNo));
    }

    public void LoadLevelWithWait(LEVEL levelNo, float duration)
    {
        StartCoroutine(Load((int)levelNo, duration));
    }
     
    void Update()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        // Clamp01 keeps alpha between 0 and 1, so fadeDir can stay set after a fade ends without
        // overshooting.
        alpha = Mathf.Clamp01(alpha);
        loadingPanel.color = new Color(loadingPanel.color.r, loadingPanel.color.g, loadingPanel.color.b, alpha);

        // Checks run in priority order and only the first match acts: featured ad, in-game pause,
        // notification pop-up, update info, tutorial, settings on gameplay, then Back.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (FeaturedAdUi.isOpen == true)
            {
                print("Feature Ad");
                FeaturedAdUi.Instance.OnClickCloseButton();
            }

            else if (GlobalData.isInGamePlay == true && GlobalData.isInTutorial == false && GlobalData.isInPause == false)
            { 
                print("PAUSE");
                Manage.Instance.DoPause();
            }

            else if (Notification.Notify.isOpened == true)
            { 
                print("Notification");
                Notification.Notify.ClosePopUp();
            }

            else if(NewUpdateInfo.isOpen == true)
            {
                print("UpdateInfo");
                NewUpdateInfo.Instance.CloseUpdateInfo();
            }

            else if (GlobalData.isInTutorial == true)
            { 
                print("TUTORIAL");
                Manage.Instance.CancleTutorial();
            }

            else if (Settings.isSetting == true && SceneManager.GetActiveScene().buildIndex == (int)LEVEL.GAMEPLAY)
            { 
                print("IS SETTING");
                Settings.Instance.CloseSetting();
            }
               
            else
            { 
                print("BACK");
                Back();  
            }
            
        }
    }

    public void Back()
    {
        // On the gameplay scene, back asks for confirmation through an EXIT pop-up; from any other
        // scene it returns to gameplay.
        if (SceneManager.GetActiveScene().buildIndex == (int)LEVEL.GAMEPLAY)
        { 
            Notification.Notify.OpenPopUp(Messages.exit, Messages.exit_game, Notification.TYPE.EXIT);
        }

        else
        { 
            GlobalData.isInGameOver = false;
            LoadLevel(LEVEL.GAMEPLAY);
        }
    }

    void OnApplicationPause()
    {
        if (GlobalData.isInGamePlay == true)
        {
            Manage.Instance.DoPause();
        }
    }

    IEnumerator Load(string levelName)
    { 
        // A load requested while another is in progress is dropped; only OnLevelWasLoaded resets
        // the flag.
        if(!isInLoading)
        { 
            isInLoading = true;
            // BeginFade(2) returns fadeSpeed, so the wait is 0.8 seconds by default while alpha
            // rises at 2 × 0.8 = 1.6 per second, reaching 1 from 0 in 0.625 seconds before the
            // switch.
            yield return new WaitForSeconds(BeginFade(2)); 
            SceneManager.LoadSceneAsync(levelName);
        }
    }

    IEnumerator Load(int levelNo)
    { 
        if (!isInLoading)
        { 
            isInLoading = true;
            yield return new WaitForSeconds(BeginFade(2));
            SceneManager.LoadSceneAsync(levelNo);
        }
    }

    IEnumerator Load(int levelNo, float duration)
    { 
        if (!isInLoading)
        { 
            isInLoading = true;
            // The extra delay runs before the fade starts, so the current scene stays fully
            // visible for duration seconds.
            yield return new WaitForSeconds(duration);
            yield return new WaitForSeconds(BeginFade(2));
            SceneManager.LoadSceneAsync(levelNo);
        }
    }

    /// <summary>
    /// direction scales fadeSpeed in Update: -1 fades out, and 2 fades in twice as fast.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }

    /// <summary>
    /// Runs after a scene load; it reopens loading and starts revealing the new scene.
    /// </summary>
    void OnLevelWasLoaded()
    {
        isInLoading = false;
        BeginFade(-1);
    }

    /// <summary>
    /// Values are scene build indices, passed straight to LoadSceneAsync and compared with
    /// buildIndex, so they must match the build order.
    /// </summary>
    public enum LEVEL
    {
        GAMEPLAY = 0, PURCHASE = 4, 
        STAT = 1, LANGUAGE = 2, MORE = 3,
        GAME_MODE = 5, FORTUNE_WHEEL = 6,  
    }

} 
