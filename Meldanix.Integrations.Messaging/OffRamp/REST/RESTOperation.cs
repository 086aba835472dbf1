using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.Integrations.Messaging.OffRamp.REST
{
    /// <summary>
    /// Contains the http verb, uri, headers and simple payloads for operations
    /// </summary>
    [XmlType("op")]
    public class RESTOperation: IEqualityComparer<RESTOperation>
    {
        /// <summary>
        /// RESTOperation constructor
        /// </summary>
        public RESTOperation()
        {
            // Headers starts as an empty list so callers can add to it without a null check; on
            // deserialization the XmlSerializer adds the "hd" items to this list.
            Headers = new List<HeaderInfo>();

            // Both message types default to the name of the void schema, "None", so an operation
            // without a request or response body still names a schema.
            RequestXsdName= SchemaInfo.VoidSchema.XSDName;
            ResponseXsdName = SchemaInfo.VoidSchema.XSDName;
        }
        /// <summary>
        /// Operation Name
        /// </summary>
        [XmlAttribute("name")]
        public string OperationName { get; set; }

        /// <summary>
        /// REST verb (GET|POST|PUT|DELETE) to invoke target resource
        /// </summary>
        [XmlAttribute("method")]
        public HttpMethod HttpMethod { get; set; }

        /// <summary>
        /// URI of target resource
        /// </summary>
        [XmlAttribute("uri")]
        public string ResourceUri { get; set; }

        /// <summary>
        /// Request Message definition type
        /// </summary>
        [XmlAttribute("reqXSDName")]
        public string RequestXsdName { get; set; }

        /// <summary>
        /// Response Message definition type
        /// </summary>
        [XmlAttribute("respXSDName")]
        public string ResponseXsdName { get; set; }

        /// <summary>
        /// Http headers to include in request
        /// </summary>
        [XmlArray("headers")]
        [XmlArrayItem("hd")]
        public List<HeaderInfo> Headers { get; set; }

        /// <summary>
        /// Serialization format of the Request Message
        /// </summary>
        [XmlAttribute("reqFormat")]
        public RESTMessageFormat RequestFormat { get; set; }

        /// <summary>
        /// Serialization format of the response Message
        /// </summary>
        [XmlAttribute("respFormat")]
        public RESTMessageFormat ResponseFormat { get; set; }

        /// <summary>
        /// String representation of this operation
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Example: an operation "GetItem" using GET on "items/{id}" displays as "GetItem
                // (GET - items/{id})".
                return String.Format("{0} ({1} - {2})", OperationName, this.HttpMethod, ResourceUri);
            }
        }

        /// <summary>
        /// Implement interface for Generic List Equals() method
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(RESTOperation x, RESTOperation y)
        {
            // Two operations are equal when their names match ignoring case, whatever their verb
            // or URI, so names act as the key of an operation list.
            return String.Equals(x.OperationName, y.OperationName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Implement interface for Generic List Contains() method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(RESTOperation obj)
        {
            // The hash is built from the name ignoring case, so two operations that Equals calls
            // equal get the same hash in a hashed collection.
            return obj.OperationName == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.OperationName);
        }
    }

}
