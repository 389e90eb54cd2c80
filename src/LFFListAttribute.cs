/*
 * Marker attribute that loads a string list from EditorData/LFFList.xml under the current working
 * directory each time it is constructed. If the file is missing, it creates the folder and the
 * file and writes the empty list.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.XPath;

/// <summary>
/// Use LFFList attribute to link to your LFF!
/// </summary>
public class LFFListAttribute : PropertyAttribute
{
    public string m_path;
    public List<string> m_allStrings = new List<string>();

    public LFFListAttribute()
    {
        m_path = Path.Combine(Directory.GetCurrentDirectory(), Path.Combine("EditorData", "LFFList.xml"));

        if (File.Exists(m_path))
        {
            m_allStrings = XmlFile.ReadXmlFile<List<string>>(m_path);
        }
        else
        {
            if (!Directory.Exists(Path.GetDirectoryName(m_path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            }

            // Close releases the handle that File.Create opens before the file is written.
            File.Create(m_path).Close();
            XmlFile.WriteXmlContent<List<string>>(m_allStrings, m_path);
        }
    }
}
