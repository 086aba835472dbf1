using System;
using System.Xml;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Helpers of the repository's XML readers.
    /// </summary>
    public static class XmlReaderUtils
    {
        /// <summary>
        /// Whether the reader stands at the end of the element elementName (names compared
        /// ordinally): on its end tag, or on the element itself when it is empty, since a
        /// self-closing element such as &lt;x/&gt; has no end tag.
        /// </summary>
        public static bool IsEndElement(this XmlReader xmlReader, string elementName)
        {
            return string.Equals(xmlReader.Name, elementName, StringComparison.Ordinal)
                && (xmlReader.IsEmptyElement || xmlReader.NodeType == XmlNodeType.EndElement);
        }
    }
}
