/*
 * Runs the mode-selection screen. Each public mode method records the chosen mode in
 * GameModeManager. It then resets score and revive state, turns on auto-start and navigates back,
 * so ModeGamePlayWork starts play with that mode. Every frame Update shows the highlight sprite
 * for the current GAME_MODE. On start a coroutine nudges the scroll view down and back up once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ModeSelect : MonoBehaviour {

    /// <summary>
    /// Needs at least nine highlight objects. Update indexes them in an order that differs from the
    /// button order: vanish is 3, slash 4 and one_chance 5.
    /// </summary>
    public GameObject[] selectionSpriteList;

    public ScrollRect myScrollRect;
    /// <summary>
    /// Seconds for each half of the scroll animation, so the whole motion takes twice this after
    /// the two-second wait.
    /// </summary>
    public float scrollTime;

    // Use this for initialization
    void Start () {
        // Scrolls from the top (normalized position 1) down to 0.8 and back.
        StartCoroutine(AutoScroll(myScrollRect, 0.8f, 1, scrollTime));
    }

    /// <summary>
    /// verticalNormalizedPosition runs from 1 at the top to 0 at the bottom. The first loop
    /// therefore moves from endPosition to startPosition, and the second returns. Both
    /// WaitForSeconds and Time.deltaTime use scaled time, so while Time.timeScale is 0 nothing
    /// moves.
    /// </summary>
    IEnumerator AutoScroll(ScrollRect scrollRect, float startPosition, float endPosition, float duration)
    {
        yield return new WaitForSeconds(2);
        float t = 0;
        // t advances by deltaTime/duration each frame. For duration 0.5 at 60 fps, that is about
        // 0.033 per frame, or roughly 30 frames. Mathf.Lerp clamps t to 1, so the last frame lands
        // exactly on the target. With duration 0 and a nonzero deltaTime, t becomes infinity and
        // the view jumps to the target on the first frame.
        while (t < 1){
            t += Time.deltaTime / duration;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(endPosition, startPosition, t);
            yield return null;
        }
        // Reset so the return trip also takes a full duration.
        t = 0;
        while (t < 1){
            t += Time.deltaTime / duration;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(startPosition, endPosition, t);
            yield return null;
        }
    }

    /// <summary>
    /// Every mode method follows the same pattern: store the name via SetGameMode, copy the
    /// matching gameModeList entry into GAME_MODE, then call Back. Indices 0 to 8 follow the same
    /// mode order as stairManagerPerMode in ModeGamePlayWork.
    /// </summary>
    public void ClassicMode()
    {
        GameModeManager.SetGameMode("classic");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[0];
        Back();
    }

    public void ReverseMode()
    {
        GameModeManager.SetGameMode("reverse");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[1];
        Back();
    }

    public void FlatMode()
    {
        GameModeManager.SetGameMode("flat");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[2];
        Back();
    }

    public void OneChanceMode()
    {
        GameModeManager.SetGameMode("one_chance");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[3];
        Back();
    }

    public void VanishMode()
    {
        GameModeManager.SetGameMode("vanish");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[4];
        Back();
    }

    public void SlashMode()
    {
        GameModeManager.SetGameMode("slash");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[5];
        Back();
    }

    public void FlipMode()
    {
        GameModeManager.SetGameMode("flip");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[6];
        Back();
    }

    public void SpikeMode()
    {
        GameModeManager.SetGameMode("spike");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[7];
        Back();
    }

    public void MultipleMode()
    {
        GameModeManager.SetGameMode("multiple");
        GameModeManager.GAME_MODE = GameModeManager.gameModeList[8];
        Back();
    }

    /// <summary>
    /// Statics are reset before Navigation.Instance.Back is called. Score restarts at 0 and any
    /// revive state is dropped.
    /// </summary>
    private void Back()
    {
        ScoreManager.score = 0;
        // Makes ModeGamePlayWork.AutoStartPlay begin play as soon as its Start runs.
        GameModeManager.AUTO_START = true;
		GlobalData.isInRevive = false;
        Navigation.Instance.Back();
		Manage.Instance.ShowFeatureAd();
    }

	// Update is called once per frame
	void Update () {
        // Runs every frame so the highlight follows GAME_MODE however it changes. Each branch
        // turns on exactly one sprite and turns off the rest.
        if (GameModeManager.GAME_MODE == "classic"){
            selectionSpriteList[0].SetActive(true);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        } else if (GameModeManager.GAME_MODE == "reverse") {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(true);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        } else if (GameModeManager.GAME_MODE == "flat") {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(true);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        } else if(GameModeManager.GAME_MODE == "vanish"){
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(true);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        } else if (GameModeManager.GAME_MODE == "slash") {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(true);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        } else if (GameModeManager.GAME_MODE == "one_chance") {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(true);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        }else if (GameModeManager.GAME_MODE == "flip")
        {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(true);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        }else if (GameModeManager.GAME_MODE == "spike")
        {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(true);
            selectionSpriteList[8].SetActive(false);
        }
        else if (GameModeManager.GAME_MODE == "multiple")
        {
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(true);
        }else{
            selectionSpriteList[0].SetActive(false);
            selectionSpriteList[1].SetActive(false);
            selectionSpriteList[2].SetActive(false);
            selectionSpriteList[3].SetActive(false);
            selectionSpriteList[4].SetActive(false);
            selectionSpriteList[5].SetActive(false);
            selectionSpriteList[6].SetActive(false);
            selectionSpriteList[7].SetActive(false);
            selectionSpriteList[8].SetActive(false);
        }
	}
}
