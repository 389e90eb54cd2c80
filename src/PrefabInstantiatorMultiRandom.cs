/*
 * Instantiator with several candidate prefabs. Runtime generation picks one with GetRandom, so
 * repeats are possible, while the editor preview shows the entry at indexPlaceHolder.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabInstantiatorMultiRandom : PrefabInstantiator
{
    public List<Transform> prefabs;

    public int indexPlaceHolder;

    public override GameObject GetPrefabToGenerate()
    {
        if (prefabs.Count > 0)
        {
            Transform choosedPrefabToInstantiate = prefabs.GetRandom();
            if (choosedPrefabToInstantiate != null)
                return choosedPrefabToInstantiate.gameObject;
        }
        return null;
    }

    public override GameObject GetPrefabToShow()
    {
        // An index outside the list, or a null entry, gives no preview.
        if (prefabs.Count > indexPlaceHolder && indexPlaceHolder >= 0)
        {
            Transform choosedPrefabToInstantiate = prefabs[indexPlaceHolder];
            if (choosedPrefabToInstantiate != null)
                return choosedPrefabToInstantiate.gameObject;
        }
        return null;
    }
}
