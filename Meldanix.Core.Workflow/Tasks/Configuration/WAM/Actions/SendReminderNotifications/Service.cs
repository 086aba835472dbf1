/*
 * Registers the send-reminder-notifications action type and supplies its configuration,
 * validation, report and license services, creating a new instance on each request. The attributes
 * group it with the approval task types, limit it to document work items and mark the approval
 * engine as its owner.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SendReminderNotifications;
using Meldanix.Workflow.WAM;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendReminderNotifications
{
    /// <summary>
    /// Sends ApprReminder notifications to users in the specified approval queue.
    /// </summary>
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.WfApprovalEngine)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Localized name, read once when the class is first initialized and passed with
        /// ActionTypeID to the base constructor.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_SEND_APPRREMIND_NOTIF");

        public const string ActionTypeID = "066A2707-4BB1-4A08-A631-4055466F8194";

        public override long HelpTopicID => 1122;

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);

        /// <summary>
        /// Uses the same WFApprovalEngineLicenseService as the other approval actions and the rule
        /// in this document.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService() => new WFApprovalEngineLicenseService(Module);
    }
}
