using UnityEngine;

/// <summary>
/// Scene 0's reward after a watched incentive video: gives the rubies and celebrates.
/// </summary>
public class IncentiveService : MonoBehaviour
{
    public static IncentiveService Instance;

    /// <summary>
    /// Rubies ("vc") given for one watched incentive video.
    /// </summary>
    public const int INCENTIVE_RUBIES = 25;

    public GameObject celebration;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void DoCelebration()
    {
        IStore.Give("vc", INCENTIVE_RUBIES);
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        celebration.SetActive(true);
    }
}
