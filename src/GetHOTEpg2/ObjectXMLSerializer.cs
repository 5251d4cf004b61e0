using System.IO;
using System.Xml.Serialization;

namespace GetHOTEpg2
{
    /// <summary>
    /// Loads and saves an object as an XML document with XmlSerializer; the root element name
    /// comes from the type's XmlRoot attribute. A missing or unreadable file throws.
    /// </summary>
    public static class ObjectXMLSerializer<T>
    {
        public static T Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Save(T obj, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
            }
        }
    }
}
