/*
 * Registers the action that adds a document to the active medical form packet. It uses a fixed
 * GUID string as its type ID, a localized name, the Action kind and help topic 10089, and it is
 * limited to document work items and owned by medical records. Only the license and configuration
 * services are overridden here; the others come from ServiceBase.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.AddDocumentToActivePacket
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [TaskTypeOwner(TaskTypeOwner.MedicalRecords)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The new modifier hides a base member of the same name. The localized text is looked up
        /// once, when the type is initialized.
        /// </summary>
        public new static string ActionName = Strings.GetString("STR_RC_ADD_DOCUMENT_TO_ACTIVE_MEDICAL_FORM_PACKET");

        public const string ActionTypeID = "0B593F8A-6108-468A-8CB3-9A9B2C7F5AB7";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get
            {
                return 10089;
            }
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }
    }
}
