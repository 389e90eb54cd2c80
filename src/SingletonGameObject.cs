/*
 * Keeps one persistent object per GameObject name. The first object with a given name is stored
 * and survives scene loads, and later ones with that name destroy themselves on Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonGameObject : NamedMonoBehaviour
{
    static Dictionary<string, MonoBehaviour> singletons = new Dictionary<string, MonoBehaviour>();

    void Awake()
    {
        if (!singletons.ContainsKey(gameObject.name))
        {
            singletons.Add(gameObject.name, this);
            DontDestroyOnLoad(gameObject);
        }

        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // The identity check stops a destroyed duplicate from removing the entry that belongs to
        // the original.
        if (singletons.ContainsKey(gameObject.name)
            && singletons[gameObject.name] == this)
        {
            singletons.Remove(gameObject.name);
        }
    }
}
