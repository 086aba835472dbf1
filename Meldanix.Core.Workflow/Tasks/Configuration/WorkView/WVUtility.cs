namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using Meldanix;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks.Services;
    using Meldanix.Workflow.Tasks;

    /// <summary>
    ///     Utility functions for use with WorkView import/export and validation services in Workflow and
    ///     external task scripts (Exchange Server, SOAP, etc.)
    /// </summary>
    internal static class WVUtility
    {
        /// <summary>
        /// Default XML for AttributeValueParameterListToXML function.
        /// </summary>
        private const string AttributeValueParameterListDefaultXML = "<Config version=\"1\"><Settings /></Config>";

        /// <summary>
        /// Default xml for GetActionXML function.
        /// </summary>
        private const string ActionXMLDefaultXML = "<Config version=\"1\"><Settings /></Config>";

        /// <summary>
        /// Gets the list of WorkView attributes from a number in Dotted String Notation.
        /// </summary>
        /// <param name="dottedAttributes">The dotted attributes string.</param>
        public static IEnumerable<Meldanix.Common.Core.Configuration.ItemID> GetWVAttributesFromDottedStringNotation(string dottedAttributes)
        {
            // Null or whitespace ends the sequence at once; being an iterator, nothing runs until
            // enumeration.
            if (string.IsNullOrWhiteSpace(dottedAttributes))
            {
                yield break;
            }

            foreach (string attribute in dottedAttributes.Split('.'))
            {
                long attributeId;
                // Empty segments from "1..2" and any non-numeric ones are skipped without error.
                if (long.TryParse(attribute, out attributeId))
                {
                    yield return new Meldanix.Common.Core.Configuration.ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Attribute, attributeId);
                }
            }
        }

        /// <summary>
        ///     Updates a dotted attribute string with new WorkView attribute IDs from the mappings.
        /// </summary>
        /// <param name="mappings">The set of mappings.</param>
        /// <param name="dottedAttributes">The dotted attributes identifier string.</param>
        public static string UpdateWVAttributeDottedNotationString(IDictionary<ImportId, long> mappings, string dottedAttributes)
        {
            // Null or whitespace is normalised to string.Empty, so callers never receive null.
            if (string.IsNullOrWhiteSpace(dottedAttributes))
            {
                return string.Empty;
            }

            StringBuilder updatedAttributesString = new StringBuilder();
            foreach (string attribute in dottedAttributes.Split('.'))
            {
                // The dot is added before every segment but the first, so "1..2" keeps its empty
                // segment as "1..2" too.
                if (updatedAttributesString.Length > 0)
                {
                    updatedAttributesString.Append(".");
                }

                bool updated = false;
                long attributeId;
                if (long.TryParse(attribute, out attributeId))
                {
                    ImportId key = new ImportId(RepositoryItemType.Attribute, attributeId);
                    long updatedAttributeId;
                    // Mappings are looked up by attribute type and the old ID; for example, with
                    // 101 mapped to 555, "101.7" becomes "555.7".
                    if (mappings.TryGetValue(key, out updatedAttributeId))
                    {
                        updatedAttributesString.Append(updatedAttributeId);
                        updated = true;
                    }
                }

                if (!updated)
                {
                    updatedAttributesString.Append(attribute);
                }
            }

            return updatedAttributesString.ToString();
        }

        /// <summary>
        /// Converts an XML document to AttributeValueParameters.
        /// </summary>
        /// <param name="xmlDocument">The XML data to convert.</param>
        /// <returns>A collection of AttributeValueParameters.</returns>
        public static List<AttributeValueParameters> XmlToAttributeValueParameterList(XmlDocument xmlDocument)
        {
            // A null document throws here instead of returning an empty list.
            Meldanix.Common.Guard.VerifyArgumentNotNull(xmlDocument, "xmlDocument");
            List<AttributeValueParameters> attributeValueParameters = new List<AttributeValueParameters>();
            foreach (XmlNode attributeNode in xmlDocument.SelectNodes("/Config/Settings/Attributes/Attribute"))
            {
                string dataAddress = string.Empty;
                string attributeValue = string.Empty;
                SetterType sourceType = default(SetterType);
                XmlNode node = attributeNode.SelectSingleNode("@sourcetype");
                if (node != null)
                {
                    // A missing sourcetype falls back to the enum default; a non-numeric one makes
                    // Convert throw.
                    sourceType = (SetterType)System.Convert.ToInt32(node.InnerText);
                }

                // Missing dataaddress or Value nodes become empty strings, never null.
                node = attributeNode.SelectSingleNode("@dataaddress");
                if (node != null)
                {
                    dataAddress = node.InnerText;
                }

                node = attributeNode.SelectSingleNode("Value");
                if (node != null)
                {
                    attributeValue = node.InnerText;
                }

                attributeValueParameters.Add(new AttributeValueParameters(sourceType, dataAddress, attributeValue));
            }

            return attributeValueParameters;
        }

        /// <summary>
        /// Converts an AttributeValueParameters to an XML document.
        /// </summary>
        /// <param name="attributeValueParameters">The AttributeValueParameter to be converted.</param>
        /// <returns>A string of XML data representing AttributeValueParameters.</returns>
        public static string AttributeValueParameterListToXML(List<AttributeValueParameters> attributeValueParameters)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Clearing the resolver stops external entities or DTDs from being fetched while
            // loading.
            xmlDocument.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDocument, AttributeValueParameterListDefaultXML);
            XmlElement rootElement = xmlDocument.SelectSingleNode("/Config/Settings") as XmlElement;
            // EnableCheckSum is written before Attributes, so it always comes first under
            // Settings.
            XmlNode xmlNode = xmlDocument.CreateElement("EnableCheckSum");
            xmlNode.InnerText = "0";
            rootElement.AppendChild(xmlNode);
            // The default XML has no Attributes element, so this lookup is always null and a new
            // one is appended.
            XmlElement attributesElement = xmlDocument.SelectSingleNode("/Config/Settings/Attributes") as XmlElement;
            if (attributesElement == null)
            {
                attributesElement = xmlDocument.CreateElement("Attributes");
                rootElement.AppendChild(attributesElement);
            }

            // A null list produces the same XML as an empty one: Settings holding EnableCheckSum
            // and an empty Attributes.
            if (attributeValueParameters != null)
            {
                foreach (AttributeValueParameters attribute in attributeValueParameters)
                {
                    XmlElement attributeElement = xmlDocument.CreateElement("Attribute");
                    // Any source type other than Constant or Property gets no sourcetype
                    // attribute, and reading back gives the enum default.
                    switch (attribute.SourceType)
                    {
                        case SetterType.Constant:
                            attributeElement.SetAttribute("sourcetype", "1");
                            break;
                        case SetterType.Property:
                            attributeElement.SetAttribute("sourcetype", "2");
                            break;
                    }
                    
                    attributeElement.SetAttribute("dataaddress", attribute.DataAddress);
                    xmlNode = xmlDocument.CreateElement("Value");
                    // InnerText escapes markup, so the value comes back unchanged through
                    // XmlToAttributeValueParameterList.
                    xmlNode.InnerText = attribute.AttributeValue;
                    attributeElement.AppendChild(xmlNode);
                    attributesElement.AppendChild(attributeElement);
                }
            }

            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Converts an AttributeValueParameters to an XML document.
        /// </summary>
        /// <param name="template">The AttributeValueParameter to be converted.</param>
        /// <returns>A string of XML data representing property template.</returns>
        public static string GetActionXml(string template)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDocument, ActionXMLDefaultXML);
            XmlElement rootElement = xmlDocument.SelectSingleNode("/Config/Settings") as XmlElement;
            XmlNode xmlNode = xmlDocument.CreateElement("EnableCheckSum");
            xmlNode.InnerText = "0";
            rootElement.AppendChild(xmlNode);
            // As with Attributes, Properties never exists in the default XML and is always
            // created.
            XmlElement propertiesElement = xmlDocument.SelectSingleNode("/Config/Settings/Properties") as XmlElement;
            if (propertiesElement == null)
            {
                propertiesElement = xmlDocument.CreateElement("Properties");
                rootElement.AppendChild(propertiesElement);
            }

            XmlElement templateElement = xmlDocument.CreateElement("Template");
            // CDATA keeps "<<" and ">>" tags without escaping; a template that contains "]]>"
            // would make CreateCDataSection throw.
            templateElement.AppendChild(xmlDocument.CreateCDataSection(template));
            propertiesElement.AppendChild(templateElement);
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Set data to taskTypeConfiguration from value if values in value is not null.
        /// </summary>
        /// <param name="taskTypeConfiguration">The task type configuration.</param>
        /// <param name="key">The configuration key.</param>
        /// <param name="value">The value of associated configuration key.</param>
        /// <returns>Whether the SetIfNotNullOrWhiteSpace was successful.</returns>
        public static bool SetIfNotNullOrWhiteSpace(this ITaskTypeConfigurationWriter taskTypeConfiguration, string key, string value)
        {
            // Null, empty or whitespace values leave an existing key as it is instead of clearing
            // it.
            bool wasSet = false;
            if (!string.IsNullOrWhiteSpace(value))
            {
                taskTypeConfiguration.Set(key, value);
                wasSet = true;
            }

            return wasSet;
        }

        /// <summary>
        /// Set data to configuration from value if values in value is not null.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="key">The configuration key.</param>
        /// <param name="value">The value of associated configuration key.</param>
        /// <returns>Whether the SetIfNotNullOrWhiteSpace was successful.</returns>
        public static bool SetIfNotNullOrWhiteSpace(this ITaskConfiguration configuration, string key, string value)
        {
            // Returning false here leaves the earlier value for the key unchanged.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            configuration.Set(key, value);
            return true;
        }
    }
}
