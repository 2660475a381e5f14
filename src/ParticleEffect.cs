/*
 * Turns its own GameObject off once the ParticleSystem found on it in Start has stopped playing.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour {
    private ParticleSystem ps;

    private void Start () {
        ps = GetComponent<ParticleSystem> ();
    }

    private void Update () {

        if (ps.isStopped) this.gameObject.SetActive (false);
    }
}
