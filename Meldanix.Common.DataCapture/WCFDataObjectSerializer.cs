using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Writes a data capture object to XML and reads it back with the data contract serializer,
    /// as the capture services exchange extracted documents and capture configurations.
    /// </summary>
    public static class WCFDataObjectSerializer<T>
    {
        private static readonly DataContractSerializer _serializer = new DataContractSerializer(typeof(T));

        public static string ToXml(T value)
        {
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                _serializer.WriteObject(writer, value);
            }
            return builder.ToString();
        }

        public static T FromXml(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)_serializer.ReadObject(reader);
            }
        }
    }
}
