/*
 * Registry that maps a type to a list of registered objects. Register creates the list for
 * typeof(T) on first use, where T is the compile-time type argument. Unregister deletes a type's
 * entry once its list is empty, so lookups for a type with nothing registered return null rather
 * than an empty result.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public class SceneManager : Singleton<SceneManager>
{
    Dictionary<System.Type, IList> objects = new Dictionary<Type, IList>();

    public void Register<T>(T obj)
    {
        if (!objects.ContainsKey(typeof(T)))
            objects.Add(typeof(T), new List<T>());

        objects[typeof(T)].Add(obj);
    }

    public void Unregister<T>(T obj)
    {
        // Unregister expects the type to be registered already; otherwise the dictionary indexer
        // throws KeyNotFoundException.
        if (objects[typeof(T)].Contains(obj))
            objects[typeof(T)].Remove(obj);

        if (objects[typeof(T)].Count == 0)
            objects.Remove(typeof(T));
    }

    public IList FindObjectsOfType<T>()
    {
        if (objects.ContainsKey(typeof(T)))
            return objects[typeof(T)];

        return null;
    }

    public GameObject[] FindGameObjectsWithTag(string tag)
    {
        if (objects.ContainsKey(typeof(GameObject)))
            return (objects[typeof(GameObject)] as List<GameObject>).Where(o => o.tag == tag).ToArray();
        return null;
    }

    public T[] GetComponents<T>() where T : Component
    {
        // Only exact runtime types match, so subclasses of T are not returned.
        if (objects.ContainsKey(typeof(Component)))
            return (objects[typeof(Component)] as List<Component>).Where(o => o.GetType() == typeof(T)).Select(o => (T)o).ToArray();
        return null;
    }

}
