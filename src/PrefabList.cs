/*
 * Prefab list with an id that hands out random entries without replacement. A private pool copied
 * from prefabs loses each drawn entry and is refilled from prefabs once it is empty. GetItemAt
 * reads prefabs directly and ignores the pool.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PrefabList
{
    public int id =-1;

    public List<GameObject> prefabs;
    List<GameObject> prefabsClone;

    bool init = false;

    void Init()
    {
        prefabsClone = new List<GameObject>();
        prefabsClone.AddRange(prefabs);
        init = true;
    }

    public GameObject GetRandomPrefab()
    {
        if (!init)
            Init();

        // With A, B and C, the first three draws return each one once in random order, and the
        // fourth draw refills the pool.
        if (prefabsClone.Count == 0)
        {
            prefabsClone.AddRange(prefabs);
        }
        
        prefabsClone = prefabsClone.RemoveNullRefs();
        
        GameObject returnGameObject = prefabsClone.GetRandom();

        if (returnGameObject != null)
            prefabsClone.Remove(returnGameObject);

        return returnGameObject;
    }

    public GameObject GetItemAt(int index)
    {
        if (prefabs.Count > index && index >= 0)
        {
            return prefabs[index];
        }
        return null;
    }
}
