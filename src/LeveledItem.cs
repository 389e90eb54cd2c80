/*
 * Serializable entry pairing a prefab with a level and a probability.
 */
using UnityEngine;

[System.Serializable]
public class LeveledItem
{
    public int level;
    public float probability;
    public Transform prefab;
}
