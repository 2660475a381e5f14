/*
 * Keeps reusable inactive GameObjects in a list the caller owns. PreloadObjects fills the list
 * ahead of time. Object returns the first inactive entry whose name matches the prefab, and
 * creates a new one only when none is free. Objects come back inactive, so the caller activates
 * them, and activation is what marks an object as in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {
    public static ObjectPool Get;

    void Awake () {
        if (Get == null) Get = this;
    }

    public static void PreloadObjects (int totalPreloadObjects, GameObject prefab, Transform parent, List<GameObject> list) {
        for (int i = 0; i < totalPreloadObjects; i++) {
            Create (prefab, parent, list);
    }

    }
    static GameObject Create (GameObject prefab, Transform parent, List<GameObject> list) {
        GameObject g = Instantiate (prefab);
        g.name = prefab.name;
        g.transform.parent = parent;
        g.SetActive (false);
        list.Add (g);
        return g;
    }
    /// <summary>
    /// Create/Reuse object from pool.
    /// </summary>
    public GameObject Object (GameObject prefab, Transform parent, List<GameObject> list) {
        for (int i = 0; i < list.Count; i++) {
            // Matching by name works because Create copies the prefab's name over the one
            // Instantiate gives the clone.
            if (!list [i].activeSelf && prefab.name == list [i].name) {
                return list [i];
            }
        }
        return Create (prefab, parent, list);
    }
}
