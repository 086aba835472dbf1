/*
 * Registers the item-in-approval-process rule. Its fixed type ID, localized name and TaskType.Rule
 * go to ServiceBase. The attributes assign it to the approvals category and the approvals manager,
 * for imaged items. The Get methods return new configuration, validation, report and license
 * services built on the shared Module. The configuration and report services also receive this
 * instance as their task type service.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.ItemInApprovalProcess
{
    [TaskTypeApprovalsCategory]
    [TaskTypeOwner(TaskTypeOwner.ApprovalsManager)]
    [SupportsWorkItemContentType(WorkItemType.Imaged)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Identifier handed to ServiceBase as the rule type. It is distinct from those of the
        /// other approval rules.
        /// </summary>
        public const string RuleTypeID = "0A7F393E-0500-4915-8C52-3D9CB59D5D5E";

        /// <summary>
        /// The static initializer resolves the localized name once, when the class is first used.
        /// </summary>
        public static string RuleName = Strings.GetString( "STR_WFRULE_ITEM_IN_APPRPROC"); //"Item in approval process"

        public Service( ConfigurationModule module )
            : base( module, Service.RuleTypeID, Service.RuleName, TaskType.Rule )
        {
        }

        public override long HelpTopicID => 5046;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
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
            // Licensing goes through the approval engine license service, like the other approval
            // rules.
            return new WFApprovalEngineLicenseService(Module);
        }
    }
}
