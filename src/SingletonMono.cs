/*
 * Gives lazy access to one component of type T. The first read finds an existing T in the scene,
 * or creates a GameObject named after the type and adds T to it. The setter replaces the cached
 * component.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    return instance;
                }

                if (instance == null)
                {
                    GameObject singleton = new GameObject(typeof(T).ToString());
                    instance = singleton.AddComponent<T>();
                }
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
