/*
 * Wraps a DisplayURL configuration XML document in objects whose properties read and write the XML
 * nodes directly, so the document itself holds the state. DisplayUrlXmlConfig makes sure the
 * Config/Settings/Parameters/URL skeleton exists, and DisplayURLParameterList mirrors the
 * Parameter elements under Parameters. Each DisplayURLParameter ties one Parameter element to its
 * name attribute and to one mapping child, whose element name gives the mapping type.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Meldanix.Workflow.Shared.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    public class DisplayUrlXmlConfig
    {
        XmlDocument _xmlDoc;
        XmlNode _xmlUrl;
        DisplayURLParameterList _urlParameterList;

        public DisplayUrlXmlConfig()
            : this(new XmlDocument())
        {
            this._xmlDoc.XmlResolver = null;
        }

        /// <summary>
        /// The given document is modified in place: any missing skeleton elements are appended to
        /// it, not to a copy.
        /// </summary>
        public DisplayUrlXmlConfig(XmlDocument xmlDoc)
        {
            this._xmlDoc = xmlDoc;
            this.Construct();
        }

        void Construct()
        {
            // Paths are relative to the document, so Config must be the root element. A document
            // whose root has another name would get a second root here, which XmlDocument rejects
            // with an exception.
            XmlElement configNode = this._xmlDoc.SelectSingleNode("Config") as XmlElement;
            if (configNode == null)
            {
                configNode = this._xmlDoc.CreateElement("Config");
                this._xmlDoc.AppendChild(configNode);
                // These attributes are written only when Config is created, so an existing root
                // keeps whatever it already carries.
                configNode.SetAttribute("version", "1");
                configNode.SetAttribute("type", "155");
            }

            XmlNode settingsNode = this._xmlDoc.SelectSingleNode("Config/Settings");
            if (settingsNode == null)
            {
                settingsNode = this._xmlDoc.CreateElement("Settings");
                configNode.AppendChild(settingsNode);
            }

            XmlNode urlParametersNode = this._xmlDoc.SelectSingleNode("Config/Settings/Parameters");
            if (urlParametersNode == null)
            {
                urlParametersNode = this._xmlDoc.CreateElement("Parameters");
                settingsNode.AppendChild(urlParametersNode);
            }

            // Existing Parameter elements are wrapped now, and each wrap may add Mapping and
            // Keyword children to them.
            this._urlParameterList = new DisplayURLParameterList(urlParametersNode);

            this._xmlUrl = this._xmlDoc.SelectSingleNode("Config/Settings/URL");
            if (this._xmlUrl == null)
            {
                this._xmlUrl = this._xmlDoc.CreateElement("URL");
                settingsNode.AppendChild(this._xmlUrl);
            }
        }


        public XmlDocument XmlDocument => this._xmlDoc;

        public string Url
        {
            get { return this._xmlUrl.InnerText; }
            set { this._xmlUrl.InnerText = value; }
        }

        public DisplayURLParameterList UrlParameterList => this._urlParameterList;

        /// <summary>
        /// Serializes the whole wrapped document, including nodes these classes do not model.
        /// </summary>
        public override string ToString()
        {
            var strWriter = string.Empty;
            using (var stream = new StringWriter())
            {
                var writer = new XmlTextWriter(stream);
                this._xmlDoc.WriteTo(writer);
                strWriter = stream.ToString();
            }

            return strWriter;
        }
    }

    /// <summary>
    /// Wraps one Parameter element. The constructor guarantees a name attribute and a Mapping child
    /// that holds a value element, so the properties below never meet null nodes.
    /// </summary>
    public class DisplayURLParameter
    {
        XmlElement _xmlNode;
        XmlNode _xmlParameterName;
        XmlNode _xmlMapping;
        XmlNode _xmlMappingValue;

        public DisplayURLParameter(XmlElement xmlNode)
        {
            this._xmlNode = xmlNode;
            this.Construct();
        }

        void Construct()
        {
            // The @name path selects the attribute node itself, whose InnerText is the attribute
            // value. A missing attribute is created empty and then selected again.
            this._xmlParameterName = this.XmlNode.SelectSingleNode("@name");
            if (this._xmlParameterName == null)
            {
                this.XmlNode.SetAttribute("name", string.Empty);
                this._xmlParameterName = this.XmlNode.SelectSingleNode("@name");
            }

            this._xmlMapping = this.XmlNode.SelectSingleNode("Mapping");
            if (this._xmlMapping == null)
            {
                this._xmlMapping = this.XmlNode.OwnerDocument.CreateElement("Mapping");
                this.XmlNode.AppendChild(this._xmlMapping);
            }

            // Looks for Value, then Property, then Keyword, and the first one found wins. When
            // none exists, an empty Keyword is added, so a new parameter starts with Keyword
            // mapping. For example, <Mapping><Property>Name</Property></Mapping> maps to Property.
            this._xmlMappingValue = this._xmlMapping.SelectSingleNode("Value");
            if (this._xmlMappingValue == null)
            {
                this._xmlMappingValue = this._xmlMapping.SelectSingleNode("Property");
                if (this._xmlMappingValue == null)
                {
                    this._xmlMappingValue = this._xmlMapping.SelectSingleNode("Keyword");
                    if (this._xmlMappingValue == null)
                    {
                        this._xmlMappingValue = this.XmlNode.OwnerDocument.CreateElement("Keyword");
                        this._xmlMapping.AppendChild(this._xmlMappingValue);
                    }
                }
            }
        }

        internal XmlElement XmlNode => this._xmlNode;

        public string ParameterName
        {
            get { return this._xmlParameterName.InnerText; }
            set { this._xmlParameterName.InnerText = value; }
        }

        public string Value
        {
            get { return this._xmlMappingValue.InnerText; }
            set { this._xmlMappingValue.InnerText = value; }
        }

        public DisplayURLParameterMappingType MappingType
        {
            get {
                switch (this._xmlMappingValue.Name)
                {
                    case "Keyword":
                        return DisplayURLParameterMappingType.Keyword;
                    case "Property":
                        return DisplayURLParameterMappingType.Property;
                    case "Value":
                        return DisplayURLParameterMappingType.Const;
                    default:
                        throw new ArgumentException("Uknown mapping type: " +  this._xmlMappingValue.Name);
                } }
            set {
                if (this.MappingType != value)
                {
                    XmlNode newMappingNode;
                    switch (value)
                    {
                        case DisplayURLParameterMappingType.Keyword:
                            newMappingNode = this.XmlNode.OwnerDocument.CreateElement("Keyword");
                            break;
                        case DisplayURLParameterMappingType.Property:
                            newMappingNode = this.XmlNode.OwnerDocument.CreateElement("Property");
                            break;
                        case DisplayURLParameterMappingType.Const:
                            newMappingNode = this.XmlNode.OwnerDocument.CreateElement("Value");
                            break;
                        default:
                            throw new ArgumentException("Uknown mapping type: " + value);
                    }
                    // RemoveAll clears every child and attribute of Mapping, so the old value
                    // element is detached before the new one is added.
                    this._xmlMapping.RemoveAll();
                    this._xmlMapping.AppendChild(newMappingNode);
                    // The old text is copied before the field is repointed, so switching Keyword
                    // "12" to Const yields <Value>12</Value>.
                    newMappingNode.InnerText = this._xmlMappingValue.InnerText;
                    this._xmlMappingValue = newMappingNode;
                }
            }
        }

        public override string ToString()
        {
            var strWriter = string.Empty;
            using (var stream = new StringWriter())
            {
                var writer = new XmlTextWriter(stream);
                this.XmlNode.WriteTo(writer);
                strWriter = stream.ToString();
            }

            return strWriter;
        }
    }

    /// <summary>
    /// Keeps the collection and the Parameters element in step: adding or removing an item through
    /// the collection appends or removes its Parameter element in the XML.
    /// </summary>
    public class DisplayURLParameterList : ObservableCollection<DisplayURLParameter>
    {
        private XmlNode _xmlNode;

        /// <summary>
        /// Each Add goes through InsertItem, which appends the element to this node. An element
        /// that is already a child is moved to the end, so adding the elements in document order
        /// keeps their order.
        /// </summary>
        public DisplayURLParameterList(XmlNode xmlNode)
        {
            this._xmlNode = xmlNode;
            var parameterNodes = xmlNode.SelectNodes("Parameter").Cast<XmlElement>().ToArray();
            for (var i = 0; i < parameterNodes.Length; ++i)
                this.Add(new DisplayURLParameter(parameterNodes[i]));
        }

        internal XmlNode XmlNode => this._xmlNode;

        protected override void InsertItem(int index, DisplayURLParameter item)
        {
            // The element always goes to the end of the XML, whatever the index. It must belong to
            // the same document as this node, or AppendChild throws.
            this.XmlNode.AppendChild(item.XmlNode);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The element is looked up by index before base.RemoveItem drops the item from the
            // collection.
            this.XmlNode.RemoveChild(this[index].XmlNode);
            base.RemoveItem(index); 
        }

        public override string ToString()
        {
            var strWriter = string.Empty;
            using (var stream = new StringWriter())
            {
                var writer = new XmlTextWriter(stream);
                this.XmlNode.WriteTo(writer);
                strWriter = stream.ToString();
            }

            return strWriter;
        }
    }
}
