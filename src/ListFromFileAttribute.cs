/*
 * Property attribute carrying the name of a path variable, a path field and an initially empty
 * string list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListFromFileAttribute : PropertyAttribute
{
    public string m_pathVariable;
    public string m_path;
    public List<string> m_allStrings = new List<string>();

    public ListFromFileAttribute()
    {
        // The default equals the name of the listFromFileXML field declared in
        // NamedWithListSelection.
        m_pathVariable = "listFromFileXML";
    }

    public ListFromFileAttribute(string pathVariable)
    {
        m_pathVariable = pathVariable;
    }
}
