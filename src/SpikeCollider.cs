/*
 * Component that exposes a MeshRenderer through an inspector-assigned public field.
 */
using UnityEngine;

public class SpikeCollider : MonoBehaviour {
    public MeshRenderer meshRenderer;
}
