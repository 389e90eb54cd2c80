/*
 * Gives any GameObject a tag list: the Tags component's own list when present, otherwise a new
 * one-element list holding the Unity tag.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectTagsExtension
{
    public static List<string> Tags(this GameObject go)
    {
        Tags value = go.GetComponent<Tags>();

        if (value == null || value.tagsList == null)
        {            
            List<string> temp = new List<string>();
            temp.Add(go.tag);

            return temp;
        }
        return value.tagsList;
    }
}
