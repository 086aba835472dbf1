using Meldanix.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using System.Xml.Linq;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Provides methods for converting a JSON payload into an XML
    /// </summary>
	public class JSONConverter : IAutoConverter
    {
        private const string Xmlns_Attribute = "xmlns";

        private string _xsdNamespace = string.Empty;

        private string _rootNode = string.Empty;
        

        /// <summary>
        /// Internal so converters are created through MessageItemConverter with its namespace and
        /// root node.
        /// </summary>
        internal JSONConverter(string xsdNamespace, string rootNode)
        {
            _xsdNamespace = xsdNamespace;
            _rootNode = rootNode;
        }

        /// <summary>
        /// Converts the input data from JSON to needed XML format.
        /// </summary>
		public string ConvertMessagePayload(string inputMessage)
        {
            string rootNodeName = string.Empty;

            // Any JSON token passes this check, but JObject.Parse below still throws when the
            // payload is an array or a primitive.
            if (!this.isValidJSON(inputMessage))
            {
                throw new Exception("The message payload is not a valid JSON");
            }

            // Deserialize JSON into a name-value pair
            var deserializedJsonObject = JObject.Parse(inputMessage);

            // Check if object has a property wrapping data
            // Prefer to use existing property over property
            // in configuration
            if (deserializedJsonObject.Count == 1)
            {
                // Only a single top-level property whose value has children counts as an existing
                // wrapper; a lone scalar property still gets the configured root.
                var prop = ((JObject)deserializedJsonObject).First as JProperty;
                if (prop != null && prop.First.HasValues)
                {
                    rootNodeName = prop?.Name;
                }
            }

            XDocument xDoc = null;

            // Convert name-value pair into an XML
            // If JSON text is configured wrap with configured
            // property.  Otherwise, deserialize with existing
            // property.
            // JsonConvert.DeserializeXNode will also add a root node
            // if the JSON doesn't have one.
            // 
            if (string.Equals(rootNodeName, _rootNode, StringComparison.InvariantCultureIgnoreCase))
            {
                // Without a root name the payload must have exactly one top-level property, or
                // DeserializeXNode throws.
                xDoc = JsonConvert.DeserializeXNode(inputMessage);
            }
            else
            {
                // Example: {"a":1,"b":2} with root "Order" becomes
                // <Order><a>1</a><b>2</b></Order>.
                xDoc = JsonConvert.DeserializeXNode(inputMessage, _rootNode);
            }

            // This is to add needed namespace attribute to root node
            //
            xDoc.Root.SetAttributeValue(Xmlns_Attribute, _xsdNamespace);

            // MS do not recommend using XmlDocument but this is a quick fix
            // There is no better object to load from a xDoc
            //
            var xmldoc = new XmlDocument
            {
                XmlResolver = null,
            };

            // A null XmlResolver stops external resources from being fetched while the document
            // loads.
            xmldoc.Load(xDoc.CreateReader());

            return xmldoc.OuterXml;
        }

        /// <summary>
        /// Returns false on any parse failure, including null input, instead of throwing.
        /// </summary>
        private bool isValidJSON(String data)
        {
            bool isValid = false;
            try
            {
                JToken.Parse(data);
                isValid = true;
            }
            catch
            {
                isValid = false;
            }

            return isValid;
        }
    }
}
