/*
 * Lazily builds one shared T through its parameterless constructor on the first Instance read; the
 * setter can replace it.
 */
using UnityEngine;

public class Singleton<T> where T : Singleton<T>, new()
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
