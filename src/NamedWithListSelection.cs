/*
 * Component with one string field, listFromFileXML, marked with LFFList.
 */
using UnityEngine;

[System.Serializable]
public class NamedWithListSelection : NamedMonoBehaviour
{
    [LFFList]
    public string listFromFileXML;
}
