/*
 * Registers the add-document-to-new-packet action as a workflow task type for document work items.
 * The constructor gives the base a fixed type ID, a localized name and the Action kind. The base
 * gets its licensing and configuration behaviour through the two factory overrides, and each call
 * to them builds a new instance.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.AddDocumentToNewPacket
{
    using System.Reflection;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Localization;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory()]
    [TaskTypeOwner(TaskTypeOwner.Form)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// This is the type ID handed to the base constructor. ActionName is localized once, when
        /// the class's static fields are initialized, and is not looked up again later.
        /// </summary>
        public const string ActionTypeID = "FB63A04C-D183-4863-B26B-CC668D1A28AA";
        public static string ActionName = Strings.GetString("STR_RC_ADD_DOCUMENT_TO_NEW_MEDICAL_FORM_PACKET");
        public Service(ConfigurationModule module) : 
                base(
                    module,
                    ActionTypeID,
                    ActionName,
                    TaskType.Action)
        {
        }
        
        public override long HelpTopicID
        {
            get
            {
                return 10090;
            }
        }
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Unqualified, this resolves to the MedicalFormPackets LicenseService in the enclosing
            // namespace, so the action counts as licensed when either packet product is.
            return new LicenseService(
                       this.Module);

        }
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(
                       this.Module,
                       this);
        }
    }
}
