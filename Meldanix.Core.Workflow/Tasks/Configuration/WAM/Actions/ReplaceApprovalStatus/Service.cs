/*
 * Registers the replace-approval-status action as a workflow task type. Its attributes place it in
 * the approvals category, limit it to document work items and assign it to the approvals service.
 * The constructor passes a fixed type ID and a localized name to the base. Each override builds a
 * new configuration, validation, report or license service bound to the module, and the
 * configuration and report services also receive this task type.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalStatus
{
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.ApprovalsService)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "158CFCFF-F52D-4757-BEF5-1D3DE3172645";
        /// <summary>
        /// A static field initializer, so the localized name is looked up once per type and not on
        /// each construction.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_REPLACE_APPR_STATUS");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 1116;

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
            return new WFApprovalEngineLicenseService(Module);
        }
    }
}
