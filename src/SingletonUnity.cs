/*
 * Lazily finds and caches an active scene object of type T; if none exists it returns null and
 * searches again on the next access.
 */
using UnityEngine;

public class SingletonUnity<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T instance;
    public static T Instance {
        get {
            if (instance == null) {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
