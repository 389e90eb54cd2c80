/*
 * Lazy persistent singleton: the first read of Instance builds a GameObject named after T, keeps
 * it across scene loads and adds T to it. Destroying that object clears the reference, so a later
 * read makes a new one.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : NamedMonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<T>();
            }

            return _instance;
        }
    }

    protected virtual void OnApplicationQuit()
    {
        Destroy(gameObject);
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
