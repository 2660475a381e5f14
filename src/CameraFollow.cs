/*
 * Eases the camera object toward a per-mode target transform every frame. Start picks the target
 * from targetList by game mode. The list needs nine entries in the order classic, reverse, flat,
 * one_chance, vanish, slash, flip, spike, multiple, and any other mode falls back to the first
 * entry. Once play has started, Update also hides the high-score holder and disables its particle.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
    public static CameraFollow Instance;

    #region Instance
    public Transform target;
    public Camera mainCam;

    public Transform[] targetList;

    public float duration = 0.3f;
    #endregion

    void Awake ()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }
    void Start () 
    {
        if(GameModeManager.GAME_MODE=="classic")
        {
            target = targetList [0];
        }
        else if(GameModeManager.GAME_MODE=="reverse")
        {
            target = targetList [1];
        }
        else if(GameModeManager.GAME_MODE=="flat")
        {
            target = targetList [2];
        }
        else if(GameModeManager.GAME_MODE=="one_chance")
        {
            target = targetList [3];
        }
        else if(GameModeManager.GAME_MODE=="vanish")
        {
            target = targetList [4];
        }
        else if(GameModeManager.GAME_MODE=="slash")
        {
            target = targetList [5];
        }
        else if(GameModeManager.GAME_MODE=="flip")
        {
            target = targetList [6];
        }
        else if(GameModeManager.GAME_MODE=="spike")
        {
            target = targetList [7];
        }
        else if(GameModeManager.GAME_MODE=="multiple")
        {
            target = targetList [8];
        }
        else
        {
            target = targetList [0];
        }
    }
    void Update () 
    {
        if(GamePlay.Instance.isPlayed)
        {
            if(ContextMenu.Instance.hsHolder.activeSelf)
            {
                ContextMenu.Instance.hsHolder.SetActive (false);
            }
            ContextMenu.Instance.hsParticle.Disable();
        }

        // Each frame covers the fraction deltaTime/duration of the remaining gap, which gives
        // smoothing: at 60 frames per second and duration 0.3, that is about 5.6 percent per
        // frame.
        gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, target.position, Time.deltaTime / duration);
        // Rotation follows the target only in these five modes; in the others the camera keeps its
        // current rotation.
        if(GameModeManager.GAME_MODE=="classic" || GameModeManager.GAME_MODE=="reverse" || GameModeManager.GAME_MODE=="vanish" || GameModeManager.GAME_MODE=="flip"
		   || GameModeManager.GAME_MODE=="spike")
        {
            gameObject.transform.rotation = Quaternion.Slerp (gameObject.transform.rotation, target.rotation, Time.deltaTime / duration);
        }
    }
}
