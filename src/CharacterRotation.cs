/*
 * Spins the assigned character transform continuously, for example as a turning display model.
 */
using UnityEngine;

public class CharacterRotation : MonoBehaviour
{
    public static CharacterRotation Instance;
    public Transform characterTransform;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        } 
    }

    void Update()
    {
        if (characterTransform != null)
        {
            // Turns 100 degrees per second about its own up axis, independent of frame rate.
            characterTransform.Rotate(Vector3.up * 100 * Time.deltaTime, Space.Self);
        }
    }
}
