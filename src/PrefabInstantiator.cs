/*
 * Placeholder component that replaces itself with an instance of a prefab chosen by a subclass.
 * Awake deletes any preview children. When forceGenerate is set or the object has a parent,
 * CreatePrefabInit then instantiates the runtime prefab once, puts it beside the placeholder and
 * destroys the placeholder. Refresh instead builds a preview copy from GetPrefabToShow as a child.
 * Nested instantiators in a generated instance are resolved the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HeavyDutyInspector;

public abstract class PrefabInstantiator : NamedMonoBehaviour
{
    [Button("Refresh prefab model and colliders", "Refresh", true)]
    public bool checkThisToRefresh;

    public bool forceGenerate;

    [SerializeField, HideInInspector]
    GameObject tr;

    GameObject generatedPrefabInstance;

    public Action<GameObject> onCreatePrefab;

    /// <summary>
    /// Makes CreatePrefabInit run once, even when it is reached both from this object's Awake and
    /// from a parent instantiator's scan.
    /// </summary>
    bool hasInstantiate;

    public abstract GameObject GetPrefabToGenerate();
    public abstract GameObject GetPrefabToShow();

    void Awake()
    {
        CleanChildren();
        if (forceGenerate || transform.parent != null)
            CreatePrefabInit();
    }

    public void CreatePrefabInit()
    {
        if (!hasInstantiate)
        {
            hasInstantiate = true;

            if(generatedPrefabInstance == null)
                CreatePrefab();

            Destroy(gameObject);
        }
    }

    public GameObject CreatePrefab()
    {
        GameObject res = null;
        if (generatedPrefabInstance == null)
        {
            res = GenerateObject(false);
            generatedPrefabInstance = res;
            // The callback fires only when a new instance is generated, and it receives null if
            // the subclass supplied no prefab.
            if (onCreatePrefab != null)
                onCreatePrefab(res);
        }
        else
        {
            res = generatedPrefabInstance;
        }

        return res;
    }

    public GameObject GenerateObject(bool isEditor)
    {
        GameObject prefab;
        if(!isEditor)
            prefab = GetPrefabToGenerate();
        else
            prefab = GetPrefabToShow();

        if (prefab != null)
        {
            tr = Instantiate(prefab, transform.position, transform.rotation);
            // Scales multiply per axis: a prefab of (2,1,1) under an instantiator of (1,3,1) gives
            // (2,3,1). If either scale equals zero, the instance keeps the prefab's own scale.
            if (prefab.transform.localScale != Vector3.zero && transform.localScale != Vector3.zero)
            {
                tr.transform.localScale = new Vector3(prefab.transform.localScale.x * transform.localScale.x, prefab.transform.localScale.y * transform.localScale.y, prefab.transform.localScale.z * transform.localScale.z);
            }
            if (!isEditor)
            {
                // The runtime instance takes the placeholder's parent, so it survives when the
                // placeholder destroys itself; with no parent it stays at the scene root.
                if (transform.parent != null)
                    tr.transform.parent = transform.parent;
            }
            else
            {
                tr.transform.parent = transform;
            }
            transform.name = prefab.transform.name + "_instantiator";

            if (!isEditor)
            {
                // Any nested instantiator that has already run CreatePrefabInit from its own Awake
                // is skipped by its hasInstantiate flag.
                PrefabInstantiator[] pis = tr.GetComponentsInChildren<PrefabInstantiator>();

                if (pis != null)
                {
                    foreach (var item in pis)
                    {
                        if (item != null)
                            item.CreatePrefabInit();
                    }
                }
            }
            
            return tr.gameObject;
        }
        return null;
    }

    void CleanChildren()
    {
        // Children are collected first because destroying while indexing up to childCount would
        // shift the indices and skip objects.
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        
        foreach (var child in children)
        {
            DestroyImmediate(child.gameObject);
        }
    }

    public void Refresh()
    {
        if (GetPrefabToShow() != null)
        {
            CleanChildren();

            GenerateObject(true);
        }
    }
}
