/*
 * Registers the replace-approval-user action as a workflow task type. Its attributes place it in
 * the approvals category, limit it to document work items, assign it to the approvals service and
 * declare the ReplaceApprovalUser suspended task type. The constructor passes a fixed type ID and
 * a localized name to the base. Each override builds a new configuration, validation, report or
 * license service bound to the module.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalUser
{
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SuspendedTaskType(SuspendedTaskType.ReplaceApprovalUser)]
    [TaskTypeOwner(TaskTypeOwner.ApprovalsService)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "FF82A7F6-4CEE-4919-8DD0-61E7308F444F";
        /// <summary>
        /// A static field initializer, so the localized name is resolved once per type.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_REPL_CUR_APPRUSER");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 1121;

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
