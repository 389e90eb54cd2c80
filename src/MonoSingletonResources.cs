/*
 * Singleton that first looks for T in the scene and, failing that, instantiates a prefab loaded
 * from Resources at "Prefabs/" followed by the type name, logging a warning if neither yields a T.
 * There is no one-attempt flag, so every read of Instance repeats the search while the reference
 * is null. A found or created instance with isPersistent set is kept across scene loads.
 */
using UnityEngine;

public class MonoSingletonResources<T> : NamedMonoBehaviour where T : MonoSingletonResources<T>
{
    public bool isPersistent;
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                if (_instance == null)
                {
                    GameObject prefab = Resources.Load("Prefabs/" + typeof(T).ToString()) as GameObject;
                    if (prefab != null)
                        _instance = Instantiate(prefab).GetComponent<T>();
                    if (_instance == null)
                    {
                        Debug.LogWarning("The manager : " + typeof(T) + " could not be found. (" + "Prefabs/" + typeof(T) + ")");
                    }
                }

                if (_instance != null && _instance.isPersistent)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
