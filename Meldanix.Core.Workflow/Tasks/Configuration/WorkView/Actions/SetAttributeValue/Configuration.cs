/*
 * Carries a set-attribute-value action's settings to and from the task configuration store.
 * ReadOverride turns the XML body, or the default XML when the body is blank, into the attribute
 * list through WVUtility, then reads the application and class IDs from separate typed values.
 * WriteOverride reverses this: it writes the list back as the XML body and adds each ID beside it.
 * Every property setter goes through SetField from the base class, so reads and assignments follow
 * the same path.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Xml;
using Meldanix.WorkView;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    /// <summary>
    /// Settings for the set-attribute-value action: attribute assignments in the XML, and the
    /// application and class as separate values.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Null until the first read or assignment, because the constructor sets nothing.
        /// </summary>
        private List<global::Meldanix.Core.Workflow.Tasks.Configuration.WorkView.AttributeValueParameters> _attributes;
        private long _applicationID;
        private long _classID;

        public Configuration()
        {

        }

        public List<global::Meldanix.Core.Workflow.Tasks.Configuration.WorkView.AttributeValueParameters> Attributes
        {
            get
            {
                return _attributes;
            }

            set
            {
                SetField(ref _attributes, value);
            }
        }

        public long ApplicationID
        {
            get
            {
                return _applicationID;
            }
            set
            {
                SetField(ref _applicationID, value);
            }
        }
        public long ClassID
        {
            get
            {
                return _classID;
            }
            set
            {
                SetField(ref _classID, value);
            }
        }
        
        /// <summary>
        /// A null reader throws through Guard before any parsing. An ID the reader lacks leaves the
        /// matching property at its current value instead of resetting it.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            string xml = reader.GetXml();
            // Blank XML falls back to the default, so Attributes is read from a valid document
            // rather than left unset.
            if (string.IsNullOrWhiteSpace(xml))
            {
                xml = XMLAttributeConfig.DEFAULT_XML;
            }

            XmlDocument xmldoc = new XmlDocument();

            // With no resolver, loading cannot fetch external DTDs or entities named in the stored
            // XML.
            xmldoc.XmlResolver = null;
            xmldoc.SecureLoadXml(xml);

            // Replaced on every read, so any list held before the read is discarded.
            this.Attributes = WVUtility.XmlToAttributeValueParameterList(xmldoc);

            IItemID appID;
            if (reader.TryGetValue(PropertyNames.ApplicationID, out appID))
            {
                // Only the numeric part of the stored item ID is kept; WriteOverride adds the item
                // type again when it writes.
                ApplicationID = appID.ID;
            }

            IItemID classID;
            if (reader.TryGetValue(PropertyNames.ClassID, out classID))
            {
                ClassID = classID.ID;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // The whole attribute list becomes one XML string that replaces the body.
            writer.SetXml(WVUtility.AttributeValueParameterListToXML(Attributes));

            // Zero IDs are not written, so on read they stay at 0.
            if (ApplicationID != 0)
            {
                // Each ID is tagged with its WorkView item type, the application here and the
                // class below.
                writer.Set(PropertyNames.ApplicationID, IDType.WVApplication, ApplicationID);
            }
            if (ClassID != 0)
            {
                writer.Set(PropertyNames.ClassID, IDType.WVClass, ClassID);
            }
        }
    }
}
