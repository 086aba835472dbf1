/*
 * Registers the send-to-previous-approval-level action type and hands out its configuration,
 * validation, report and license services. Each service is created new on every call.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendItemToPreviousApprovalLevel
{
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.WfApprovalEngine)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Localized display name, passed to the base constructor together with ActionTypeID and
        /// TaskType.Action.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_SENDTOPREV_APPRLEVEL");

        public const string ActionTypeID = "386E1FE7-6502-4B85-8E92-2A9D130BCFA8";

        public override long HelpTopicID => 1120;

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// This service is passed in as the ITaskTypeService argument, the same way as for the
        /// report service below.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);

        protected override ITaskTypeLicenseService GetLicenseService() => new WFApprovalEngineLicenseService(Module);
    }
}
