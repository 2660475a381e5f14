/*
 * Shows a floating bonus marker and adds a point, except during the tutorial. Start preloads three
 * markers into a pool under this object. ShowBonusEffect takes one from the pool, places it at
 * this object's local pose, and slides it up while fading it out over half a second. It hides the
 * marker when the fade ends, raises the score, and plays the bonus sound except in slash mode.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class BonusScoreHandler: MonoBehaviour
{
    public static BonusScoreHandler Instance;

    public GameObject bonusScorePrefab;
    public List<GameObject> activeBonusScoreObjectList = new List<GameObject>();

    private Color fadeInColor = new Color (1f, 1f, 1f, 1f);
    private Vector3 upDirection = new Vector3 (0f, 70f, 0f);

	void Awake()
  {
    //check if instance already exists
    if(Instance == null)
    {
      Instance = this;
    }
  }
  void Start ()
  {
        ObjectPool.PreloadObjects (3, bonusScorePrefab, transform, activeBonusScoreObjectList);

  }
    public void ShowBonusEffect ()
    {
        if(GlobalData.isInTutorial==false)
        {
            GameObject go = ObjectPool.Get.Object(bonusScorePrefab, transform, activeBonusScoreObjectList);
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.localRotation = transform.localRotation;
            Image image = go.transform.Find("Image").gameObject.GetComponent<Image>();
            // The image is reset to opaque white because the previous fade left its alpha at zero.
            image.color = fadeInColor;
            go.SetActive(true);
            TransformService.Move(go.transform, upDirection, 0.5f);
            TransformService.Fade(image, 0.0f, 0.5f, (isDone) => {
                go.SetActive(false);
            });
            ScoreManager.Instance.IncreaseScore();
            if(GameModeManager.GAME_MODE!="slash")
            {
                SoundManager.Instance.PlaySound (SoundManager.Instance.bonus);
            }
            
        }
    }
}
