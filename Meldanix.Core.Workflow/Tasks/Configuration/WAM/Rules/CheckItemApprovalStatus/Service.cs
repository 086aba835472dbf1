/*
 * Registers the item-approval-status rule with the configuration module. The constructor hands a
 * fixed type ID, a localized name and TaskType.Rule to ServiceBase. The attributes file the rule
 * under approvals, owned by the approvals manager, for imaged work items. The Get methods build
 * the per-concern services on request, each given the shared Module. The configuration and report
 * services also receive this instance as their ITaskTypeService.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalStatus
{
    [TaskTypeApprovalsCategory]
    [TaskTypeOwner(TaskTypeOwner.ApprovalsManager)]
    [SupportsWorkItemContentType(WorkItemType.Imaged)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Constant passed to ServiceBase as the type identifier. The sibling rule services each
        /// declare a different one.
        /// </summary>
        public const string RuleTypeID = "1AF44CC9-6BC7-4B22-A5D8-2B5D9740E7C4";

        /// <summary>
        /// This is a static initializer, so the string is looked up once, on first use of the
        /// class, in whatever language is active then.
        /// </summary>
        public static string RuleName = Strings.GetString( "STR_WFRULE_CHKITEM_APPR_STATUS");

        public Service( ConfigurationModule module )
            : base( module, Service.RuleTypeID, Service.RuleName, TaskType.Rule )
        {
        }

        public override long HelpTopicID => 5047;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passing this lets the configuration service reach back to the owning task type.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Licensing is delegated to the approval engine's license service, as in the other
            // approval rules.
            return new WFApprovalEngineLicenseService(Module);
        }
    }
}
