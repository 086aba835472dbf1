using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Writes a data capture object to XML and reads it back (XmlSerializer), as the
    /// configuration options keep their packages in the database.
    /// </summary>
    public static class DataObjectSerializer<T>
    {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(T));

        public static string ToXml(T value)
        {
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                _serializer.Serialize(writer, value);
            }
            return builder.ToString();
        }

        public static T FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)_serializer.Deserialize(reader);
            }
        }
    }
}
