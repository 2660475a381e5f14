using UnityEngine;

/// <summary>
/// The top of a flip-mode step, coloured apart from the step's body.
/// </summary>
public class Land : MonoBehaviour
{
    public MeshFilter landMeshFilter;
}
