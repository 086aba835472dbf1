/*
 * Registers the set-property-to-approval-users action type with the workflow configuration
 * framework. The attributes place it in the approvals category, limit it to document work items
 * and tie it to the approval engine owner. The constructor hands its fixed ID, localized name and
 * action kind to ServiceBase. Each Get...Service override builds a new helper object over the same
 * module, so no helper state is shared between calls.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SetPropertyToApprovalUsers;
using Meldanix.Workflow.WAM;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SetPropertyToApprovalUsers
{
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.WfApprovalEngine)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Resolved through localization once, when the type is first initialized, and then passed
        /// to the base constructor as the display name.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_SETPROPTOAPPRUSERS");

        /// <summary>
        /// Fixed identity of the action type; changing it breaks matching with saved
        /// configurations.
        /// </summary>
        public const string ActionTypeID = "AE84F839-2C1A-4DE6-8237-3F884627D546";

        public override long HelpTopicID => 1118;

        /// <summary>
        /// Passing TaskType.Action registers this type as an action, not a rule.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// The configuration and report services receive this instance as their ITaskTypeService.
        /// The validation, license and dependency services receive only the module.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);

        protected override ITaskTypeLicenseService GetLicenseService() => new WFApprovalEngineLicenseService(Module);

        /// <summary>
        /// Only this approval action registers a dependency service, because it writes to a named
        /// property.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService()
            => new DependencyService(Module);
    }
}
