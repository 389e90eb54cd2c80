/*
 * Reads or writes one object of type T as an XML file through XmlSerializer; writing replaces any
 * existing file, and both close the stream even when they fail.
 */
using System.IO;
using System.Xml.Serialization;

public static class XmlFile
{
    public static T ReadXmlFile<T>(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    public static void WriteXmlContent<T>(T content, string path)
    {
        using (FileStream stream = File.Create(path))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, content);
        }
    }
}
