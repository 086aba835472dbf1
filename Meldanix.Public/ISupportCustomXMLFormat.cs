/*
 * A contract for reading and writing XML: the three members without a serialization context are
 * current, and the three with one are marked obsolete but still part of it.
 */
using System.Xml;

namespace Meldanix.Public
{
    public interface ISupportCustomXmlFormat
    {
        /// <summary>
        /// With false the attribute gives callers a warning, not an error, so every implementer
        /// must still provide these members.
        /// </summary>
        [System.Obsolete("Use WriteXml(XmlWriter)", false)]
        void WriteXml(System.Xml.XmlTextWriter writer, object serializationContext);
        [System.Obsolete("Use ReadXml(XmlReader)", false)]
        void ReadXml(XmlNode xmlNode, object serializationContext);
        [System.Obsolete("Use ReadXml(string)", false)]
        void ReadXml(string xmlString, object serializationContext);
        void ReadXml(string xml);
        void WriteXml(XmlWriter writer);
        void ReadXml(XmlReader reader);
    }
}
