/*
 * Gives any MonoBehaviour type a lazily found shared instance: the first Instance call searches
 * the scene with FindObjectOfType and caches the result in a static field, one per T.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null, so a destroyed instance triggers a
            // fresh search; if none exists, an error is logged and null is returned.
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
 
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }
 
            return instance;
        }
    }
}
