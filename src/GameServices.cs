/*
 * Keeps one instance alive across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class GameServices : MonoBehaviour {
    private static GameServices Instance;

    void Awake () {
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad (Instance);
        } else if (Instance != this) {
            Destroy (gameObject);
        }
    }
}
