using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common libraries for game development.
/// </summary>
public class GameBehaviour
{
    /// <summary>
    /// This method finds GameObjects with a tag in the child.
    /// </summary>
    /// <returns>The GameObjects found.</returns>
    /// <param name="parentGameObject">Where we find the child.</param>
    /// <param name="tag">Unique tag name for identifing child.</param>
    public static GameObject[] FindGameObjectsWithTagInChild (GameObject parentGameObject, string tag)
    {
        // Only direct children are checked, not deeper descendants; an empty array comes back when
        // none match.
        return parentGameObject.transform.Cast<Transform>()
            .Where(c => c.gameObject.tag == tag)
            .Select(c => c.gameObject).ToArray();
    }

    /// <summary>
    /// This method gets a unique random number against maxNum.
    /// </summary>
    /// <returns>The random.</returns>
    /// <param name="maxNum">Max number to random.</param>
    /// <param name="list">List to maintain uniqueness.</param>
    public static int UniqueRandomNumber (int maxNum, List<int> list)
    {
        // Integer Random.Range excludes maxNum, so values fall in 0..maxNum-1; the list must not
        // already hold all of them, or this loop keeps drawing.
        int randomNum = Random.Range (0, maxNum);
        while (list.Contains (randomNum))
        {
            randomNum = Random.Range (0, maxNum);
        }
        list.Add (randomNum);
        return randomNum;
    }

    /// <summary>
    /// Returns even numbers only: maxNum 5 gives one of 0, 2, 4, 6, 8, and uniqueness is checked on
    /// these doubled values.
    /// </summary>
    public static int UniqueRandomNumber (int maxNum, int offset, List<int> list)
    {
        int randomNum = Random.Range (0, maxNum);
        randomNum = randomNum * 2;
        while (list.Contains (randomNum))
        {
            randomNum = Random.Range (0, maxNum);
            randomNum = randomNum * 2;
        }
        list.Add (randomNum);
        return randomNum;
    }

    /// <summary>
    /// This method looks at current GameObject toward target GameObject.
    /// </summary>
    /// <returns>Look at rotation.</returns>
    /// <param name="current">Current GameObject.</param>
    /// <param name="target">Target GameObject.</param>
    public static Quaternion LookAt (Vector3 current, Vector3 target)
    {
        // Atan2(x, y) measures clockwise from +Y; rotating about -Z turns the object's up toward
        // the target, so a target directly right gives 90 degrees.
        return Quaternion.AngleAxis (Mathf.Atan2 ((target - current).x, (target - current).y) * Mathf.Rad2Deg, -Vector3.forward);
    }

    /// <summary>
    /// Sets the alpha renderer mode.
    /// </summary>
    /// <param name="material">Material.</param>
    public static void SetAlphaRendererMode (Material material)
    {
        // These values match the Standard shader's Fade mode; queue 3000 is the transparent queue.
        material.SetFloat ("_Mode", 2);
        material.SetInt ("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        material.SetInt ("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        material.SetInt ("_ZWrite", 0);
        material.DisableKeyword ("_ALPHATEST_ON");
        material.EnableKeyword ("_ALPHABLEND_ON");
        material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");
        material.renderQueue = 3000;
    }

    public static bool IsPointerOverUIObject (Canvas canvas, Vector2 screenPosition)
    {
        var eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData (UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;

        var results = new List<UnityEngine.EventSystems.RaycastResult> ();
        // Needs a GraphicRaycaster on this canvas and tests only its graphics.
        canvas.gameObject.GetComponent<GraphicRaycaster> ().Raycast (eventDataCurrentPosition, results);
        return results.Count > 0;

    }
}
