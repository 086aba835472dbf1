/*
 * Registers the document-exists-within-active-packet rule as a workflow task type for document
 * work items. The constructor gives the base a fixed type ID, a localized name and the Rule kind.
 * Licensing and configuration come through the two factory overrides, and each call returns a
 * fresh instance.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Rules.DocumentExistsWithinActivePacket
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
        /// This is the type ID handed to the base constructor. RuleName is localized only once,
        /// when the class's static fields are initialized.
        /// </summary>
        public const string RuleTypeID = "C53A0FAA-99FE-4411-ACFC-A2F6581B02AC";
        public static string RuleName = Strings.GetString("STR_RC_DOCUMENT_EXISTS_IN_MEDICAL_FORM_PACKET");
        public Service(ConfigurationModule module) : 
                base(
                    module,
                    RuleTypeID,
                    RuleName,
                    TaskType.Rule)
        {
        }
        
        public override long HelpTopicID
        {
            get
            {
                return 10081;
            }
        }
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // This resolves to the MedicalFormPackets LicenseService in the enclosing namespace,
            // which accepts either packet product.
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
