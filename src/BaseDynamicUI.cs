/*
 * Mirrors UI children horizontally and holds helpers shared by UI components. Child local
 * positions are cached on the first flip, and every later flip rebuilds positions from that cache.
 * Each call must therefore pass the same roots, with the same children in the same order.
 * Initialize and Deinitialize are empty hooks for subclasses; ScopedUI calls them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public abstract class BaseDynamicUI : NamedMonoBehaviour
{
    protected List<Vector3> childPositions;

    protected void InitChildren(List<Transform> roots)
    {
        childPositions = new List<Vector3>();

        foreach (Transform root in roots)
        {
            foreach (Transform child in root)
            {
                childPositions.Add(child.localPosition);
            }
        }
    }

    protected void FlipChildren(Transform root, bool flip)
    {
        List<Transform> roots = new List<Transform>();
        roots.Add(root);

        FlipChildren(roots, flip);
    }

    protected void FlipChildren(List<Transform> roots, bool flip)
    {
        // The cache is filled only once, so children added or moved after the first call are not
        // picked up, and an extra child would index past the list.
        if (childPositions == null)
        {
            InitChildren(roots);
        }

        // The index runs on across roots, in the order InitChildren stored them.
        int i = 0;

        foreach (Transform root in roots)
        {
            foreach (Transform child in root)
            {
                // The flip negates x of the cached original, not of the current value, so repeated
                // calls do not compound: a child stored at (3, 1, 0) goes to (-3, 1, 0) with true
                // and back with false.
                child.localPosition = flip ? new Vector3(-childPositions[i].x, childPositions[i].y, childPositions[i].z) : childPositions[i];

                i++;
            }
        }
    }

    public virtual void Initialize(Action<BaseDynamicUI> customInit)
    {

    }

    public virtual void Deinitialize()
    {

    }

    protected void DestroyTransformCollection(IEnumerable<Transform> collection)
    {
        foreach (Transform element in collection)
        {
            Destroy(element.gameObject);
        }
    }

    public static string Capitalize(string multiword)
    {
        // Splitting on single spaces keeps the empty words made by double spaces, so spacing
        // survives: "big  red dog" becomes "Big  Red Dog".
        string[] words = multiword.Split(' ');

        for (int i = 0; i < words.Length; i++)
        {
            char[] letters = words[i].ToCharArray();
            if (letters.Length > 0)
            {
                letters[0] = char.ToUpper(letters[0]);
            }
            words[i] = new string(letters);
        }

        return string.Join(" ", words);
    }
}
