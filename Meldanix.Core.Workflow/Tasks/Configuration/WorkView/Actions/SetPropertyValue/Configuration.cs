using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue
{
    /// <summary>
    /// The configuration which holds actions to take on a set property value event
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Unset IDs stay 0, and WriteOverride leaves 0 IDs out of the output.
        /// </summary>
        private long _applicationID;
        private long _classID;
        private SourceType _sourceType;
        private bool _previousAttributeValue;
        private string _propertyName;
        private string _dataAddress;
        private string _template;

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
        /// The source for the value of the property
        /// </summary>
        public SourceType SourceType
        {
            get { return _sourceType; }
            set { SetField(ref _sourceType, value); }
        }

        /// <summary>
        /// Should the task use the attribute previous value or current value when assigning the property value
        /// </summary>
        public bool PreviousAttributeValue
        {
            get { return _previousAttributeValue; }
            set { SetField(ref _previousAttributeValue, value); }
        }

        /// <summary>
        /// Name of the property to be changed
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        /// <summary>
        /// dot seperated list of attribute ids
        /// Last attribute ID in the list will provide the property value
        /// if multiple listed they are in the order of relationships from the key/reference attribute of an app to data table of another app
        /// </summary>
        public string DataAddress
        {
            get { return _dataAddress; }
            set { SetField(ref _dataAddress, value); }
        }

        /// <summary>
        /// Holds the template for the property value
        /// </summary>
        public string Template
        {
            get { return _template; }
            set { SetField(ref _template, value); }
        }

        /// <summary>
        /// Reads configuration values into a task xml.
        /// </summary>
        /// <param name="ctx"> The serialization context used to do the serialization. May be null. </param>
        /// <param name="reader"> The reader for the task xml. Cannot be null. </param>        
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            IItemID appID;
            // Each key is applied only when present, so a missing key keeps the current field
            // value, not a reset value.
            if (reader.TryGetValue("ApplicationID", out appID))
            {
                this.ApplicationID = appID.ID;
            }

            IItemID classID;
            if (reader.TryGetValue("ClassID", out classID))
            {
                this.ClassID = classID.ID;
            }

            string dataAddress;
            if (reader.TryGetValue("DataAddress", out dataAddress))
            {
                this.DataAddress = dataAddress;
            }

            bool prevValue;
            if (reader.TryGetValue("PreviousAttributeValue", out prevValue))
            {
                this.PreviousAttributeValue = prevValue;
            }

            string propertyName;
            if (reader.TryGetValue("PropertyName", out propertyName))
            {
                this.PropertyName = propertyName;
            }

            long type;
            if (reader.TryGetValue("SourceType", out type))
            {
                // The stored long is cast without a range check, so an unknown number becomes an
                // undefined SourceType value.
                this.SourceType = (SourceType)type;
            }

            var xmlText = reader.GetXml();
            // Blank XML is replaced with the default document so the parse below never sees empty
            // text.
            if (string.IsNullOrWhiteSpace(xmlText))
            {
                xmlText = XMLAttributeConfig.DEFAULT_XML;
            }

            var xmlDocument = new XmlDocument();
            // A null resolver stops external entities and DTDs from being fetched while the stored
            // XML is parsed.
            xmlDocument.XmlResolver = null;
            xmlDocument.SecureLoadXml(xmlText);

            // If the Template node is absent, Template keeps its earlier value.
            var templateNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/Template");
            if (templateNode != null)
            {
                this.Template = templateNode.InnerText;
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

            // Zero means "not chosen", so it is omitted instead of being written as an application
            // reference.
            if (this.ApplicationID != 0)
                writer.Set("ApplicationID", Meldanix.Workflow.IDType.Application, this.ApplicationID);

            if (this.ClassID != 0)
                writer.Set("ClassID", Meldanix.Workflow.IDType.Class, this.ClassID);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, "DataAddress", this.DataAddress);
            // PreviousAttributeValue and SourceType are always written, even at their defaults.
            writer.Set("PreviousAttributeValue", this.PreviousAttributeValue);
            WVUtility.SetIfNotNullOrWhiteSpace(writer, "PropertyName", this.PropertyName);
            writer.Set("SourceType", (long)this.SourceType);

            // The template goes into the XML section; all other fields use key/value entries.
            writer.SetXml(WVUtility.GetActionXml(this.Template));
        }
    }
}
