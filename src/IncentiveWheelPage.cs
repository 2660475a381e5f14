using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fortune wheel scene's reward after a watched incentive video: gives the rubies, shows the
/// new balance on its label and celebrates.
/// </summary>
public class IncentiveWheelPage : MonoBehaviour
{
    public static IncentiveWheelPage Instance;

    public Text balance;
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
        IStore.Give("vc", IncentiveService.INCENTIVE_RUBIES);
        balance.text = IStore.GetBalance("vc").ToString();
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        celebration.SetActive(true);
    }
}
