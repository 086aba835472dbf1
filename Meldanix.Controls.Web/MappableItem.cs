/*
 * Converts field-mapping records to and from XML, one `Mapping` element per item and a `Mappings`
 * wrapper for a list. MappableItem.FromXml reads attributes from an element node, and
 * MappableItem.ToXml writes them back as a standalone element string. MappableItemCollection.ToXml
 * joins those element strings inside a `Mappings` root, and its FromXml selects the `Mapping`
 * children and hands each one to MappableItem.FromXml. The field name goes through a private
 * encode step on write and the matching decode step on read. Both sides must use the same
 * attribute-name constants for a round trip to work.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Meldanix.Common;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// Besides the hand-written XML in FromXml/ToXml, the XmlRoot/XmlAttribute attributes give
    /// XmlSerializer the same element name and one attribute per public property.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Mapping", Namespace = "")]
    public class MappableItem
    {
        #region Enum (1)

        /// <summary>
        /// Written to XML as the integer value and cast back from that integer, so reordering or
        /// inserting members changes what stored numbers mean.
        /// </summary>
        public enum DataTypeEnum
        {
            Unknown,
            Boolean,
            String,
            Integer,
            Decimal,
            DateTime,
            Guid
        }

        #endregion Enum

        #region Fields (17)

        /// <summary>
        /// Attribute and element names shared by FromXml and ToXml; renaming one breaks reading XML
        /// written earlier.
        /// </summary>
        private const string MAPPING_NODE = "Mapping";
        private const string ID = "ID";
        private const string MAPPED_ID = "MappedID";
        private const string CONTENT_ID = "ContentID";
        private const string CONTENT_TYPE = "ContentType";
        private const string CONTENT_TYPE_NAME = "ContentTypeName";
        private const string CONTENT_VALUE = "ContentValue";
        private const string NAME = "Name";
        private const string DATA_TYPE = "DataType";
        private const string DATA_LENGTH = "DataLength";
        private const string DATA_TYPE_NAME = "DataTypeName";
        private const string VALUE = "Value";
        private const string IS_HIDDEN = "IsHidden";
        private const string IS_MAPPED = "IsMapped";
        private const string IS_REQUIRED = "IsRequired";
        private const string IS_INHERITED = "IsInherited";
        private const string HAS_DEPENDENTS = "HasDependents";

        #endregion Fields

        #region Properties (17)

        /// <summary>
        /// Derived from the part of Id before the first underscore: "42_7" gives 42, "42" gives 42,
        /// "abc_7" or an empty Id gives 0 because TryParse leaves 0 on failure. The setter discards
        /// the value, so assignments have no effect.
        /// </summary>
        public long KeyWordID
        {
            get
            {
                long keywordId = 0;
                if (!string.IsNullOrEmpty(this.Id))
                {
                    string[] content = this.Id.Split("_".ToCharArray());
                    if (content.Length > 0)
                    {
                        long.TryParse(content[0], out keywordId);
                    }
                }
                return keywordId;
            }
            set { }
        }

        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public long MappedId { get; set; }

        [XmlAttribute]
        public string MappedContentId { get; set; }

        [XmlAttribute]
        public DataTypeEnum MappedContentType { get; set; }

        [XmlAttribute]
        public string MappedContentTypeName { get; set; }

        [XmlAttribute]
        public string MappedContentValue { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public DataTypeEnum DataType { get; set; }

        [XmlAttribute]
        public long DataLength { get; set; }

        [XmlAttribute]
        public string DataTypeName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public bool IsHidden { get; set; }

        [XmlAttribute]
        public bool IsMapped { get; set; }

        [XmlAttribute]
        public bool IsRequired { get; set; }

        [XmlAttribute]
        public bool IsInherited { get; set; }

        [XmlAttribute]
        public bool HasDepenents { get; set; }

        #endregion Properties

        #region Constructors (1)

        /// <summary>
        /// MappedContentValue and Value are not set here, so they start as null.
        /// </summary>
        public MappableItem()
        {
            Id = string.Empty;
            MappedId = 0;
            MappedContentId = string.Empty;
            MappedContentType = DataTypeEnum.Unknown;
            MappedContentTypeName = string.Empty;
            Name = string.Empty;
            DataType = DataTypeEnum.Unknown;
            DataLength = 0;
            DataTypeName = string.Empty;
            IsHidden = false;
            IsMapped = false;
            IsRequired = false;
            IsInherited = false;
            HasDepenents = false;
        }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (3) 

        public static MappableItem FromXml(XmlNode node)
        {
            // Every attribute read below must exist on the node: a missing one makes the indexer
            // return null and the .Value access throws. Non-numeric DataType or DataLength text
            // makes Convert.ToInt64 throw. DataTypeName is written by ToXml but not read here, so
            // it stays empty after a round trip.
            MappableItem mappableItem = new MappableItem();
            if (node.Attributes != null)
            {
                mappableItem.Id = node.Attributes[ID].Value;

                // Undoes EncodeMapItem, so "A+%26amp%3b+B" comes back as "A & B".
                string decodedName = DecodeMapItem(node.Attributes[NAME].Value);
                mappableItem.Name = decodedName;
                // The cast does not check range, so a stored 99 becomes an enum value with no
                // named member rather than an error.
                mappableItem.DataType = (DataTypeEnum)Convert.ToInt64(node.Attributes[DATA_TYPE].Value);
                mappableItem.DataLength = Convert.ToInt64(node.Attributes[DATA_LENGTH].Value);

                mappableItem.IsHidden = Convert.ToBoolean(node.Attributes[IS_HIDDEN].Value);
                mappableItem.IsRequired = Convert.ToBoolean(node.Attributes[IS_REQUIRED].Value);

                mappableItem.Value = node.Attributes[VALUE].Value;

                // The mapped-content attributes are only read when ContentID is non-empty. In that
                // case IsMapped is forced to true whatever the stored IsMapped attribute says.
                // Otherwise the mapped fields keep their constructor defaults and IsMapped stays
                // false.
                string mappedContentId = node.Attributes[CONTENT_ID].Value;
                if (!string.IsNullOrEmpty(mappedContentId))
                {
                    mappableItem.MappedContentId = mappedContentId;
                    mappableItem.MappedContentType = (DataTypeEnum)Convert.ToInt64(node.Attributes[CONTENT_TYPE].Value);
                    mappableItem.MappedContentTypeName = node.Attributes[CONTENT_TYPE_NAME].Value;
                    mappableItem.MappedContentValue = node.Attributes[CONTENT_VALUE].Value;
                    mappableItem.MappedId = Convert.ToInt64(node.Attributes[MAPPED_ID].Value);
                    mappableItem.IsInherited = Convert.ToBoolean(node.Attributes[IS_INHERITED].Value);
                    mappableItem.HasDepenents = Convert.ToBoolean(node.Attributes[HAS_DEPENDENTS].Value);
                    mappableItem.IsMapped = true;
                }
            }
            return mappableItem;
        }



        public static string ToXml(MappableItem mappableItem)
        {
            // Same as the two-argument overload with no extra attributes.
            return ToXml(mappableItem, null);
        }

        /// <summary>
        /// Returns the outer XML of a single element, with no XML declaration.
        /// MappableItemCollection.ToXml relies on this to concatenate items.
        /// </summary>
        public static string ToXml(MappableItem mappableItem, IEnumerable<KeyValuePair<string, string>> additionalAttributes)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement mappingNode = doc.CreateElement(MAPPING_NODE);

            mappingNode.SetAttribute(ID, mappableItem.Id);
            mappingNode.SetAttribute(MAPPED_ID, mappableItem.MappedId.ToString());
            mappingNode.SetAttribute(CONTENT_ID, mappableItem.MappedContentId);
            // Enums are written as their integer value, matching the Int64 parse-and-cast in
            // FromXml.
            mappingNode.SetAttribute(CONTENT_TYPE, ((int)mappableItem.MappedContentType).ToString());
            mappingNode.SetAttribute(CONTENT_TYPE_NAME, mappableItem.MappedContentTypeName);
            mappingNode.SetAttribute(CONTENT_VALUE, mappableItem.MappedContentValue);

            string encodedName = EncodeMapItem(mappableItem.Name);
            mappingNode.SetAttribute(NAME, encodedName);

            mappingNode.SetAttribute(DATA_TYPE, ((int)mappableItem.DataType).ToString());
            mappingNode.SetAttribute(DATA_LENGTH, mappableItem.DataLength.ToString());
            mappingNode.SetAttribute(DATA_TYPE_NAME, mappableItem.DataTypeName);
            mappingNode.SetAttribute(VALUE, mappableItem.Value);

            // Booleans are written as lowercase "true" or "false"; Convert.ToBoolean in FromXml
            // accepts these.
            mappingNode.SetAttribute(IS_HIDDEN, mappableItem.IsHidden.ToString().ToLower());
            mappingNode.SetAttribute(IS_MAPPED, mappableItem.IsMapped.ToString().ToLower());
            mappingNode.SetAttribute(IS_REQUIRED, mappableItem.IsRequired.ToString().ToLower());
            mappingNode.SetAttribute(IS_INHERITED, mappableItem.IsInherited.ToString().ToLower());
            mappingNode.SetAttribute(HAS_DEPENDENTS, mappableItem.HasDepenents.ToString().ToLower());

            // Extra attributes are applied after the fixed ones. SetAttribute replaces an existing
            // attribute of the same name, so a key such as "Name" overrides the encoded name, and
            // with duplicate keys the last one wins.
            if (additionalAttributes != null)
            {
                foreach (KeyValuePair<string, string> attribute in additionalAttributes)
                {
                    mappingNode.SetAttribute(attribute.Key, attribute.Value);
                }
            }

            doc.AppendChild(mappingNode);
            return doc.OuterXml;
        }

        // Private Methods (2) 

        private static string EncodeMapItem(string name) {
            // HTML-encodes and then URL-encodes, so "A & B" becomes "A &amp; B" and then
            // "A+%26amp%3b+B". DecodeMapItem must apply the inverse steps in reverse order.
            string encodedName = System.Web.HttpUtility.HtmlEncode(name);
            encodedName = System.Web.HttpUtility.UrlEncode(encodedName);
            return encodedName;
        }

        private static string DecodeMapItem(string name) {
            // The decode order mirrors EncodeMapItem: URL-decode first, then HTML-decode.
            string decodedName = System.Web.HttpUtility.UrlDecode(name);
            decodedName = System.Web.HttpUtility.HtmlDecode(decodedName);
            return decodedName;
        }

        #endregion Methods
    }

    /// <summary>
    /// A list of MappableItem with a matching `Mappings` root, converted through the per-item
    /// methods.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Mappings", Namespace = "")]
    public class MappableItemCollection : List<MappableItem>
    {
        #region Fields (2)

        private const string MAPPINGS_NODE = "Mappings";
        private const string MAPPING_NODE = "Mapping";

        #endregion Fields

        #region Methods (2)

        // Public Methods (2) 

        public static MappableItemCollection FromXml(string xml)
        {
            MappableItemCollection mappableItems = new MappableItemCollection();
            XmlDocument doc = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(doc, xml);

            // "Mappings/Mapping" is evaluated from the document node, so only Mapping elements
            // directly under a root named Mappings are found. Any other root yields an empty
            // collection.
            string xPath = String.Format("{0}/{1}", MAPPINGS_NODE, MAPPING_NODE);
            XmlNodeList mappingNodes = doc.SelectNodes(xPath);
            if (mappingNodes != null)
            {
                foreach (XmlNode node in mappingNodes)
                {
                    mappableItems.Add(MappableItem.FromXml(node));
                }
            }
            return mappableItems;
        }

        public static string ToXml(MappableItemCollection collection)
        {
            // The output is built by string concatenation, with each item contributing its own
            // element string. An empty collection gives "<Mappings></Mappings>".
            StringBuilder results = new StringBuilder();

            results.AppendFormat("<{0}>", MAPPINGS_NODE);
            foreach (MappableItem item in collection)
            {
                results.Append(MappableItem.ToXml(item));
            }
            results.AppendFormat("</{0}>", MAPPINGS_NODE);
            return results.ToString();
        }

        #endregion Methods
    }
}
