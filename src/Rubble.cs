/*
 * Places and drops a rubble piece and fades its mesh's vertex colors. CreateRubble sets the
 * position and scale and turns on gravity. SetColorWithGlow runs a half-second coroutine that
 * blends from the stair movement color to a target color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rubble : MonoBehaviour {
    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;

	void Start () {
		
	}

    public void CreateRubble(GameObject go, Vector3 pos, Vector3 scale){
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
        go.GetComponent<Rigidbody>().useGravity = true;
    }

    public void SetColorWithGlow(Color color)
    {
        StartCoroutine(SettingColor(color));
    }

    IEnumerator SettingColor(Color color){
        float t = 0;
        while(t < 1){
            // t reaches 1 after 0.5 s; Color.Lerp clamps t, so a final step past 1 gives the
            // target color exactly.
            t += Time.deltaTime /0.5f;
            // Every vertex gets the same blended color, and the whole color array is rewritten
            // each frame.
            Mesh mesh = meshFilter.mesh;
            Vector3[] vertices = mesh.vertices;
            Color[] colors = new Color[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                colors[i] = Color.Lerp(ColorBank.Instance.stairMovementColor, color, t);
            }
            mesh.colors = colors;
            yield return null;
        }
    }
}
