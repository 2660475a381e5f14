using UnityEngine;

/// <summary>
/// The new-best celebration: ScoreManager shows it by activating its object.
/// </summary>
public class CelebrationParticleSystem : MonoBehaviour
{
    public ParticleSystem particles;

    /// <summary>
    /// Stops the particles and hides the celebration.
    /// </summary>
    public void Disable()
    {
        particles.Stop();
        gameObject.SetActive(false);
    }
}
