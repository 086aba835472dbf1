using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Net.Http;
using Meldanix.Integrations.Messaging.Transport;

namespace Meldanix.Integrations.Messaging.OffRamp.REST
{
    /// <summary>
    /// Serializable configuration options of this offramp
    /// </summary>
    [XmlType("restOfframp")]
    public class RESTOffRampConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RESTOffRampConfiguration()
        {
            // Both members start non-null, so a new configuration can be used before anything is
            // set.
            this.AuthenticationInfo = new AuthenticationInfo();

            RESTOperationList = new List<RESTOperation>();
        }

		/// <summary>
        /// Base Uri of the REST resource, excluding leading slash
        /// </summary>
        [XmlAttribute("baseUri")]
        public string BaseUri { get; set; }

        /// <summary>
        /// List of RESTOperations that this offramp can perform
        /// </summary>
        [XmlArray("operations")]
        [XmlArrayItem("op")]
        public List<RESTOperation> RESTOperationList { get; set; }

        /// <summary>
        /// Authentication settings
        /// </summary>
        public AuthenticationInfo AuthenticationInfo { get; set; }
    }

    /// <summary>
    /// Serializable offramp metadata options of this offramp
    /// </summary>
    public class RESTOffRampMetadata
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RESTOffRampMetadata()
        {
            // The schema list starts empty so schemas can be added right away.
            SchemaList = new List<SchemaInfo>();
        }

        /// <summary>
        /// List of Schema's that will be serialized along with this offramp
        /// </summary>
        [XmlArray("schemas")]
        [XmlArrayItem("schema")]
        public List<SchemaInfo> SchemaList { get; set; }
    }

    /// <summary>
    /// Defines a schema to use to validate the request/response
    /// </summary>
    [XmlType("schema")]
    public class SchemaInfo
    {
        /// <summary>
        /// Name of the schema
        /// </summary>
        [XmlAttribute("name")]
        public string XSDName { get; set; }

        /// <summary>
        /// xsd/json schema document in string (text) format
        /// </summary>
        [XmlAttribute("schema")]
        public string SchemaBlob { get; set; }

        /// <summary>
        /// jsonSchema document in string (text) format
        /// </summary>
        [XmlAttribute("jsonblob")]
        public string JSONBlob { get; set; }

        /// <summary>
        /// Schema type see <see cref="RESTMessageFormat"/>.
        /// </summary>
        [XmlAttribute("format")]
        public RESTMessageFormat SchemaFormat { get; set; }

        /// <summary>
        /// Root node name of the schema
        /// </summary>
        [XmlIgnore]
        public string SchemaRootNode
        {
            get
            {
                // XSDName is expected to be "namespace#root". Example: "urn:a#Order" gives the
                // root "Order". Any other shape, such as "None" or a name with two '#' characters,
                // gives an empty string, and a null XSDName throws.
                string[] splitStr = this.XSDName.Split(new char[]{ '#' }); 

                if (splitStr.Length == 2)
                {
                    return splitStr[1];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Targetnamespace of the schema
        /// </summary>
        [XmlIgnore]
        public string TargetNamespace
        {
            get
            {
                // Takes the part before the '#'. Example: "urn:a#Order" gives "urn:a".
                string[] splitStr = this.XSDName.Split(new char[]{ '#' }); 

                if (splitStr.Length == 2)
                {
                    return splitStr[0];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// String representation of this schema. Used for display in UI grid
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                // The void schema name is compared ignoring case and shown as the localized word
                // for none.
                if(string.Equals(this.XSDName, "None", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Localization.Strings.GetString("STR_RC_NONE");
                }

                // Example: "urn:a#Order" in JSON format displays as "urn:a#Order (JSON)".
                return this.XSDName + " (" + this.SchemaFormat.ToString() + ")";
            }
        }

        /// <summary>
        /// Override object.Equals() to compare just the name instead of the actual content of objects
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            SchemaInfo info = obj as SchemaInfo;

            // Names are compared case-sensitively here, unlike the case-insensitive check in
            // DisplayName. GetHashCode is not overridden to match.
            return info != null && string.Equals(info.XSDName, this.XSDName);
        }

        /// <summary>
        /// VoidSchema object
        /// </summary>
        public static SchemaInfo VoidSchema
        {
            get
            {
                // A new instance is returned on every call, so changing it never affects later
                // callers.
                return new SchemaInfo() { XSDName = "None", SchemaBlob = string.Empty, JSONBlob = string.Empty, SchemaFormat = RESTMessageFormat.XML };
            }
        }
    }
}
