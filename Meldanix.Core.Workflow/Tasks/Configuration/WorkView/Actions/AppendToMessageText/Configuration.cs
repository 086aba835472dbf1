/*
 * Holds an application ID, a class ID, a clear-first flag and a template string for a task
 * configuration, and moves them to and from the task configuration store. ReadOverride takes the
 * two IDs and the flag from typed reader values, then parses the configuration XML and takes the
 * template from its Template node. WriteOverride writes the IDs and flag back as values, but
 * stores the template only inside action XML built by WVUtility. Every setter passes through
 * SetField with the property's name, so values loaded by ReadOverride take the same path as direct
 * assignments.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    public class Configuration : TaskConfigurationBase
    {
        private long _applicationID;
        private long _classID;
        private bool _clearMessageTextFirst;
        private string _template;

        public long ApplicationID
        {
            get
            {
                return _applicationID;
            }
            set
            {
                this.SetField(ref this._applicationID, value, "ApplicationID");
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
                this.SetField(ref this._classID, value, "ClassID");
            }
        }

        public bool ClearMessageTextFirst
        {
            get
            {
                return _clearMessageTextFirst;
            }
            set
            {
                this.SetField(ref this._clearMessageTextFirst, value, "ClearMessageTextFirst");
            }
        }

        public string Template
        {
            get
            {
                return _template;
            }
            set
            {
                this.SetField(ref this._template, value, "Template");
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Only the reader is checked; ctx is neither checked nor read.
            Meldanix.Common.Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, "reader");

            //Get ApplicationID
            IItemID applicationID;
            // Each key is optional, so a missing key leaves the property at its current value
            // rather than resetting it.
            if (reader.TryGetValue("ApplicationID", out applicationID))
            {
                // Only the numeric ID of the stored item reference is kept; WriteOverride supplies
                // the ID type again.
                this.ApplicationID = applicationID.ID;
            }

            IItemID classID;
            if (reader.TryGetValue("ClassID", out classID))
            {
                this.ClassID = classID.ID;
            }

            bool clearMessageTextFirst;
            if (reader.TryGetValue("ClearMessageTextFirst", out clearMessageTextFirst))
            {
                this.ClearMessageTextFirst = clearMessageTextFirst;
            }

            // Empty or whitespace XML falls back to XMLAttributeConfig.DEFAULT_XML, so the load
            // below always has a string to parse.
            string xml = reader.GetXml();
            if (string.IsNullOrWhiteSpace(xml))
            {
                xml = XMLAttributeConfig.DEFAULT_XML;
            }

            // With XmlResolver set to null, external resources such as DTDs are not fetched while
            // the XML loads.
            System.Xml.XmlDocument document = new System.Xml.XmlDocument() { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(document, xml);
            // The template is looked up only at this absolute path; if the node is absent,
            // Template keeps its previous value. InnerText joins all text beneath the node.
            System.Xml.XmlNode templateNode = document.SelectSingleNode("/Config/Settings/Properties/Template");
            if (templateNode != null)
            {
                this.Template = templateNode.InnerText;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, "writer");

            // Zero counts as unset: the key is not written, so a later read finds no key and the
            // property stays 0.
            if (this.ApplicationID != 0)
            {
                writer.Set("ApplicationID", Meldanix.Workflow.IDType.Application, this.ApplicationID);
            }

            if (this.ClassID != 0)
            {
                // The class ID is written with IDType.Automated and the application ID with
                // IDType.Application; ReadOverride reads both back as IItemID.
                writer.Set("ClassID", Meldanix.Workflow.IDType.Automated, this.ClassID);
            }

            // The flag is written every time, including when it is false.
            writer.Set("ClearMessageTextFirst", this.ClearMessageTextFirst);
            // The template is not a separate value; it goes only into the action XML, which
            // ReadOverride parses at /Config/Settings/Properties/Template.
            writer.SetXml(WVUtility.GetActionXml(this.Template));
        }
    }
}
