/*
 * Scene-placed registry of PrefabLists looked up by id. Both methods use the first list whose id
 * matches, or return null when no list does.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabInstantiatorManager : MonoSingletonPrefab<PrefabInstantiatorManager>
{
    public List<PrefabList> prefabs = new List<PrefabList>();

    public GameObject GetRandomPrefab(int listID)
    {
        foreach(PrefabList list in prefabs)
        {
            if(list.id == listID)
            {
                return list.GetRandomPrefab();
            }
        }
        return null;
    }

    public GameObject GetItemAt(int index, int listID)
    {
        foreach (PrefabList list in prefabs)
        {
            if (list.id == listID)
            {
                return list.GetItemAt(index);
            }
        }
        return null;
    }
}
