using System.Xml;
using Newtonsoft.Json;

namespace Meldanix.Common.Core.Html
{
    /// <summary>
    /// Reads JSON text the pages send.
    /// </summary>
    public static class JsonReader
    {
        private const string RootElementName = "root";

        /// <summary>
        /// The JSON as an XML document: an object with a single member becomes the document element
        /// named after it; any other JSON is placed under a "root" element.
        /// </summary>
        public static XmlDocument ToXmlDocument(string json)
        {
            try
            {
                return JsonConvert.DeserializeXmlNode(json);
            }
            catch (JsonSerializationException)
            {
                return JsonConvert.DeserializeXmlNode(json, RootElementName);
            }
        }
    }
}
