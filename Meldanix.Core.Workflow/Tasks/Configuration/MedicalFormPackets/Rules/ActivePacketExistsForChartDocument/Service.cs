/*
 * Registers the active-packet-exists-for-chart-document rule as a workflow task type for document
 * work items. The constructor gives the base a fixed type ID, a localized name and the Rule kind
 * rather than Action. Licensing and configuration come through the two factory overrides, and each
 * call builds a new instance.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Rules.ActivePacketExistsForChartDocument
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
        /// This is the type ID passed to the base constructor. RuleName is localized once, during
        /// static field initialization of this class.
        /// </summary>
        public const string RuleTypeID = "4FC69A42-58AF-47E8-88BB-AC10AC297944";
        public static string RuleName = Strings.GetString("STR_RC_ACTIVE_MEDICAL_FORM_PACKET_EXISTS_FOR_CHART_DOCUMENT");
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
                return 10088;
            }
        }
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // This resolves to the MedicalFormPackets LicenseService in the enclosing namespace,
            // so either packet product licenses this rule.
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
