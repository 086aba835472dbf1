using System.IO;
using System.Xml.Serialization;

namespace Meldanix.Common.Core.GIS {
    /// <summary>
    /// Writes the GIS service objects as XML text (the GIS configuration export, GIS.xml).
    /// </summary>
    public static class XmlSerializationServiceObjects<T> {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(T));

        /// <summary>The object as XML text.</summary>
        public static string Serialize(T value) {
            using (StringWriter writer = new StringWriter()) {
                _serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
