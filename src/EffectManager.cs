/*
 * Replays a particle system at a chosen position through the first EffectManager instance to wake.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance;
    public ParticleSystem destroyEffect;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Play(ParticleSystem particleSystem,Vector3 position)
    {
        particleSystem.transform.position = position;
        // Stopping first makes the effect restart from the beginning even while it is still
        // playing.
        particleSystem.Stop();
        particleSystem.Play();
    }
}
