/*
 * Holds extra tags for an object. Start makes sure the list exists and that its first entry equals
 * the Unity tag, and it keeps any later entries.
 */
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;

public class Tags : NamedMonoBehaviour
{
    [TagListAttribute(false)]
    public List<string> tagsList;

    void Start()
    {
        if (tagsList == null || tagsList.Count == 0)
        {
            tagsList = new List<string>();
            tagsList.Add(tag);
        }
        if (tagsList[0] != tag)
        {
            tagsList[0] = tag;
        }
    }
}
