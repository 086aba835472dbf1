/*
 * Registers the complete-form-packets action as a workflow task type for document work items. The
 * constructor gives the base a fixed type ID, a localized name and the Action kind. Licensing and
 * configuration reach the base through the two factory overrides, and each call builds a new
 * instance.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.CompleteFormPackets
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
        /// This is the type ID passed to the base constructor. ActionName is localized a single
        /// time, during static field initialization of this class.
        /// </summary>
        public const string ActionTypeID = "C7C76D89-0BF4-4635-BF71-9FDACAF4887A";
        public static string ActionName = Strings.GetString("STR_RC_COMPLETE_MEDICAL_FORM_PACKET");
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
                return 10095;
            }
        }
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // This resolves to the MedicalFormPackets LicenseService in the enclosing namespace,
            // which accepts either of the two packet products.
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
