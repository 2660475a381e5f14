/*
 * Spins its GameObject about the z axis at rotationSpeed degrees per second, whatever the frame
 * rate.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {
    public float rotationSpeed = 20;

    private void Update () {
        this.gameObject.transform.Rotate (Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
