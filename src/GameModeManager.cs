/*
 * Stores the selected game mode as a string in PlayerPrefs and mirrors it into the static
 * GAME_MODE, which Awake loads. The first instance survives scene loads, and duplicates are
 * destroyed. Every instance, duplicates included, reloads GAME_MODE in Awake.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour
{
    public static GameModeManager Instance;
    public static string GAME_MODE = CLASSIC;
    public const string CLASSIC = "classic";
    public const string REVERSE = "reverse";
    public const string FLAT = "flat";
    public const string ONE_CHANCE = "one_chance";
    public const string VANISH = "vanish";
    public const string SLASH = "slash";
    public const string FLIP = "flip";
    public const string SPIKE = "spike";
    public const string MULTIPLE = "multiple";

    public const string MODE_PREFAB = "modePrefab";

    public static bool AUTO_START = false;

    public static string[] gameModeList = new string[] { CLASSIC, REVERSE, FLAT, ONE_CHANCE, VANISH, SLASH, FLIP, SPIKE, MULTIPLE};

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        GAME_MODE = GetGameMode();
    }

    public static void SetGameMode(string value)
    {
        // Writes only the preference; GAME_MODE keeps its old value until GetGameMode is assigned
        // to it again.
        PlayerPrefs.SetString(MODE_PREFAB, value);
    }

    public static string GetGameMode()
    {
        string value = PlayerPrefs.GetString(MODE_PREFAB);

        // A missing key reads back as an empty string, which is replaced with CLASSIC and saved.
        if (value == string.Empty || value == null)
        {
            SetGameMode(CLASSIC);
            return CLASSIC;
        }

        return value;
    }

}
