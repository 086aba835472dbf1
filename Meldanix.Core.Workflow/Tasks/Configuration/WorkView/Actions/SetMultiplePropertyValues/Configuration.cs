/*
 * Holds the settings of a task that sets several property values on a class: an application ID, a
 * class ID and a list of PropertyValueParameters, each stored as a Property element in the task
 * XML. ReadOverride parses that XML into the list and reads the two IDs from keyed values.
 * WriteOverride rebuilds the XML from the list and writes each ID only when it is non-zero. The
 * two private helpers are the two directions of the XML mapping. Both start from DEFAULT_XML, so a
 * blank stored XML string reads back as an empty list.
 */
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    /// <summary>
    /// The configuration which holds actions to take on a set property value event
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        private long _applicationID;
        private long _classID;
        /// <summary>
        /// ReadOverride always assigns this a new list, which is empty when the XML has no Property
        /// elements.
        /// </summary>
        private List<PropertyValueParameters> _propertyValueParameters;

        /// <summary>
        /// Skeleton document with an empty Settings element. It is the fallback when reading blank
        /// XML and the starting document when writing, where a Properties element is appended under
        /// Settings.
        /// </summary>
        private static readonly string DEFAULT_XML = @"<Config version=""1""><Settings /></Config>";

        /// <summary>
        /// Creates a new instance of the action type configuration.
        /// </summary>
        public Configuration() { }

        /// <summary>
        /// The application whos class will have the property value set.
        /// </summary>
        public long ApplicationID
        {
            get { return _applicationID; }
            set { SetField(ref _applicationID, value); }
        }

        /// <summary>
        /// The class whos property will be set.
        /// </summary>
        public long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        /// <summary>
        /// Holds the property bags
        /// </summary>
        public List<PropertyValueParameters> PropertyValueParameters
        {
            get { return _propertyValueParameters; }
            set { SetField(ref _propertyValueParameters, value); }
        }

        /// <summary>
        /// Reads configuration values into a task xml.
        /// </summary>
        /// <param name="ctx"> The serialization context used to do the serialization. May be null. </param>
        /// <param name="reader"> The reader for the task xml. Cannot be null. </param>        
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Only the reader is needed; ctx is not used by this method.
            Guard.VerifyArgumentNotNull(reader, "reader");

            var xmlDocument = new XmlDocument();
            // A null resolver stops XmlDocument from resolving external DTDs or entities while
            // loading.
            xmlDocument.XmlResolver = null;
            var xmlText = reader.GetXml();
            // Blank or whitespace-only XML falls back to DEFAULT_XML. That skeleton has no
            // Properties node, so the list comes back empty instead of the load failing on empty
            // text.
            if (string.IsNullOrWhiteSpace(xmlText))
            {
                xmlText = DEFAULT_XML;
            }
            xmlDocument.SecureLoadXml(xmlText);

            // The whole list is replaced, not merged with earlier entries.
            this.PropertyValueParameters = xmlToPropertyValueParameters(xmlDocument);

            IItemID appID;
            // If a key is absent, the ID keeps its current value.
            if (reader.TryGetValue("ApplicationID", out appID))
            {
                ApplicationID = appID.ID;
            }

            IItemID classID;
            if (reader.TryGetValue("ClassID", out classID))
            {
                ClassID = classID.ID;
            }
        }

        /// <summary>
        /// The override to write the task configuration.
        /// </summary>
        /// <param name="ctx"> The serialization context used to do the serialization. May be null. </param>
        /// <param name="writer"> The writer for the task xml. Cannot be null. </param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            writer.SetXml(propertyValueParametersToXML(this.PropertyValueParameters));

            // Zero counts as unset, so no key is written, and a later ReadOverride leaves the ID
            // at its current value.
            if (ApplicationID != 0)
            {
                writer.Set("ApplicationID", Meldanix.Workflow.IDType.Application, ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set("ClassID", Meldanix.Workflow.IDType.Class, ClassID);
            }
        }

        /// <summary>
        /// Converts the xml configuration into propertybag list
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        private static List<PropertyValueParameters> xmlToPropertyValueParameters( XmlDocument xmlDocument)
        {
            Guard.VerifyArgumentNotNull(xmlDocument, "xmlDocument");

            List<PropertyValueParameters> parameters = new List<PropertyValueParameters>();

            // This absolute path reads only Property elements directly under
            // /Config/Settings/Properties.
            var propNodes = xmlDocument.SelectNodes(@"/Config/Settings/Properties/Property");
            foreach (XmlNode node in propNodes)
            {
                // These are the values kept when an attribute or child element is missing.
                var sourceType = PropertySetterType.Attribute;
                var proeprtyName = string.Empty;
                var dataAddress = string.Empty;
                var prevValue = false;
                var triggerID = 0L;
                var constant = string.Empty;
                var template = string.Empty;
                var calculation = string.Empty;
                var appID = 0L;
                var classID = 0L;

                var attribNode = node.SelectSingleNode(@"@name");
                if (attribNode != null)
                {
                    proeprtyName = attribNode.InnerText;
                }
                attribNode = node.SelectSingleNode(@"@sourcetype");
                if (attribNode != null)
                {
                    // Enum.TryParse accepts a member name or a numeric string, and the writer
                    // emits the numeric form. On failure, TryParse sets sourceType to the enum's
                    // zero value, not to the Attribute default above.
                    System.Enum.TryParse<PropertySetterType>(attribNode.InnerText, out sourceType);
                }
                attribNode = node.SelectSingleNode(@"@dataaddress");
                if (attribNode != null)
                {
                    dataAddress = attribNode.InnerText;
                }
                attribNode = node.SelectSingleNode(@"@previous");
                if (attribNode != null)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any case, as written by
                    // bool.ToString, and throws FormatException on other text.
                    prevValue = System.Convert.ToBoolean(attribNode.InnerText);
                }
                attribNode = node.SelectSingleNode(@"@triggerid");
                if (attribNode != null)
                {
                    // triggerid is written back by propertyValueParametersToXML, so it survives a
                    // write/read round trip.
                    triggerID = System.Convert.ToInt64(attribNode.InnerText);
                }
                attribNode = node.SelectSingleNode(@"@constant");
                if (attribNode != null)
                {
                    constant = attribNode.InnerText;
                }
                // Unlike the other values, template and calculation are child elements rather than
                // attributes. They match the CDATA children written by
                // propertyValueParametersToXML, and InnerText returns the CDATA content.
                attribNode = node.SelectSingleNode(@"template");
                if (attribNode != null)
                {
                    template = attribNode.InnerText;
                }
                attribNode = node.SelectSingleNode(@"calculation");
                if (attribNode != null)
                {
                    calculation = attribNode.InnerText;
                }
                attribNode = node.SelectSingleNode(@"@applicationid");
                if (attribNode != null)
                {
                    // These per-property IDs are separate from the configuration-level
                    // ApplicationID and ClassID. Non-numeric text makes Convert.ToInt64 throw.
                    appID = System.Convert.ToInt64(attribNode.InnerText);
                }
                attribNode = node.SelectSingleNode(@"@classid");
                if (attribNode != null)
                {
                    classID = System.Convert.ToInt64(attribNode.InnerText);
                }

                parameters.Add(new PropertyValueParameters(sourceType, proeprtyName, dataAddress, prevValue, triggerID, constant, template, calculation, appID, classID));
            }

            return parameters;
        }

        /// <summary>
        /// converts the propertybags into an xml formatted string
        /// </summary>
        /// <param name="propertyValueParameters"></param>
        /// <returns></returns>
        private string propertyValueParametersToXML(List<PropertyValueParameters> propertyValueParameters)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            // A fresh document is built on each call, so the output holds only the current list.
            xmlDocument.SecureLoadXml(DEFAULT_XML);

            var settings = xmlDocument.SelectSingleNode(@"/Config/Settings") as XmlElement;

            // EnableCheckSum is written as "0" before Properties; xmlToPropertyValueParameters
            // never reads it back.
            XmlNode child = xmlDocument.CreateElement("EnableCheckSum");
            child.InnerText = "0";
            settings.AppendChild(child);

            // DEFAULT_XML has no Properties element, so this lookup is null and the branch below
            // creates one.
            var props = xmlDocument.SelectSingleNode(@"/Config/Settings/Properties") as XmlElement;
            if (props == null)
            {
                props = xmlDocument.CreateElement("Properties");
                settings.AppendChild(props);
            }

            foreach (var pvp in propertyValueParameters)
            {
                XmlElement propertyNode = xmlDocument.CreateElement("Property");

                propertyNode.SetAttribute("name", pvp.PropertyName);
                // The enum is written as its numeric value, for example "2" for a member whose
                // value is 2, which TryParse on read turns back into that member.
                propertyNode.SetAttribute("sourcetype", ((long)pvp.SourceType).ToString());
                propertyNode.SetAttribute("dataaddress", pvp.DataAddress);
                propertyNode.SetAttribute("previous", pvp.PreviousAttributeValue.ToString());
                propertyNode.SetAttribute("triggerid", pvp.TriggerID.ToString());
                propertyNode.SetAttribute("applicationid", pvp.ApplicationID.ToString());
                propertyNode.SetAttribute("classid", pvp.ClassID.ToString());

                child = xmlDocument.CreateElement("template");
                // CDATA keeps the template and calculation text as written, so markup characters
                // in it need no escaping.
                var cdata = xmlDocument.CreateCDataSection(pvp.Template);
                // Assigning the CDATA section's OuterXml to InnerXml makes the element parse it
                // back into a CDATA child.
                child.InnerXml = cdata.OuterXml;
                propertyNode.AppendChild(child);

                child = xmlDocument.CreateElement("calculation");
                cdata = xmlDocument.CreateCDataSection(pvp.Calculation);
                child.InnerXml = cdata.OuterXml;
                propertyNode.AppendChild(child);

                propertyNode.SetAttribute("constant", pvp.ConstantValue);

                props.AppendChild(propertyNode);
            }

            return xmlDocument.OuterXml;
        }
    }
}
