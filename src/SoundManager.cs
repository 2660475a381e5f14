using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game's sound effects unless the player has turned sound off (saved in PlayerPrefs).
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    /// <summary>
    /// PlayerPrefs flag: true when sound is off. Unset means on.
    /// </summary>
    private const string SOUND_OFF = "sound_off";

    /// <summary>
    /// Alpha (out of 255) of the sound button image while sound is off.
    /// </summary>
    private const int SOUND_OFF_ALPHA = 100;

    public AudioSource ruby, spike, bonus, freeze, prefect01, prefect02, prefect03, prefectGrow;
    public AudioSource celebrate, notEnoughRuby, button, gameOver, bounce;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PlaySound(AudioSource source)
    {
        if (!PlayerPrefsX.GetBool(SOUND_OFF))
        {
            source.Play();
        }
    }

    /// <summary>
    /// Called by the menu's sound button: turns sound off, or back on, and keeps the choice.
    /// </summary>
    public void ToggleSound()
    {
        PlayerPrefsX.SetBool(SOUND_OFF, !PlayerPrefsX.GetBool(SOUND_OFF));
        CheckSound();
    }

    /// <summary>
    /// Mutes or unmutes every source by the saved setting and dims the menu's sound button when off.
    /// </summary>
    public void CheckSound()
    {
        bool off = PlayerPrefsX.GetBool(SOUND_OFF);
        AudioSource[] sources = { ruby, spike, bonus, freeze, prefect01, prefect02, prefect03, prefectGrow,
            celebrate, notEnoughRuby, button, gameOver, bounce };
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i].mute = off;
        }
        Image sound = ContextMenu.Instance.UISound;
        sound.color = Colors.Alpha(sound.color, off ? SOUND_OFF_ALPHA : 255);
    }
}
