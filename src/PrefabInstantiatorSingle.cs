/*
 * Instantiator with one fixed prefab, used for both runtime generation and the editor preview; a
 * null prefab produces nothing.
 */
using UnityEngine;

public class PrefabInstantiatorSingle : PrefabInstantiator
{
    public Transform prefab;

    public override GameObject GetPrefabToGenerate()
    {
        if (prefab != null)
            return prefab.gameObject;
        return null;
    }

    public override GameObject GetPrefabToShow()
    {
        if (prefab != null)
            return prefab.gameObject;
        return null;
    }
}
