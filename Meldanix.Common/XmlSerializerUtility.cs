using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Common
{
    /// <summary>
    /// Turns an object into the XML text the XmlSerializer writes for its type, and back.
    /// </summary>
    public static class XmlSerializerUtility
    {
        public static string Serialize<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
