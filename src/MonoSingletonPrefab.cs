/*
 * Singleton that finds an instance of T already placed in the scene instead of creating one, and
 * keeps it across scene loads when isPersistent is set. _triedOnce limits the search to one
 * attempt. While no instance exists, Instance returns null without searching again until a scene
 * loads or an instance is destroyed, since both of those reset the flag.
 */
using UnityEngine;

public abstract class MonoSingletonPrefab<T> : NamedMonoBehaviour where T : MonoSingletonPrefab<T>
{
    public bool isPersistent;
    private static T _instance;

    public static bool _triedOnce = false;
    public static T Instance
    {
        get
        {
            if (_instance == null && _triedOnce == false)
            {
                _triedOnce = true;
                _instance = FindObjectOfType(typeof(T)) as T;

                if (_instance != null && _instance.isPersistent)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    protected virtual void OnLevelWasLoaded(int level)
    {
        _triedOnce = false;
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
            _instance = null;

        _triedOnce = false;
    }
}
