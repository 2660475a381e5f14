/*
 * Gives subclasses a lazily found shared instance. Reading Instance searches the scene for a T and
 * caches it, or returns null and searches again next time.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    #region Parent
    protected static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = (T) FindObjectOfType (typeof (T));
            }
            return instance;
        }
    }
    #endregion
}
