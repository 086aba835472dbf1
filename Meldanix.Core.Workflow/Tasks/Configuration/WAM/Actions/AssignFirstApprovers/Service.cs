/*
 * Registers the assign-first-approvers action and supplies its configuration, validation, report
 * and license services, each built new on the shared Module. The SuspendedTaskType attribute names
 * the same suspension that the validation service reports when approvers are prompted for.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AssignFirstApprovers
{
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [SuspendedTaskType(SuspendedTaskType.WorkAssignedManagerApproval)]
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Case)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier for this action type, passed to the base along with the localized name
        /// and TaskType.Action.
        /// </summary>
        public const string ActionTypeID = "9997C194-5F45-49F5-A4FE-46A30C276A28";
        /// <summary>
        /// Read once at type initialization rather than looked up on each use.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_ASG_FIRST_APPRS");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 1123L; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration and report services get this instance as their task type service.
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
