/*
 * Sends an analytics event named "Scene_" plus the active scene's name 0.1 s after Start and after
 * each level load. The gameplay scene is skipped.
 */
using System;
using UnityEngine;
using com.ralvetro.services.Analytics;

public class SceneReporter : MonoBehaviour {

    void Start()
    {
        // Invoked by name, so Report must keep its name.
        Invoke("Report", 0.1f);
    }

    void OnLevelWasLoaded(){
        Invoke("Report", 0.1f);
    }

    void Report(){
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != (int)Navigation.LEVEL.GAMEPLAY){
			char[] delim = new char[]{ ' ' };
            string name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            // Only leading and trailing spaces are trimmed.
            name = "Scene_" + name.Trim(delim);
            AnalyticsService.Report(name);
        }
    }
}
