/*
 * Registers the add-auto-approved-user action as a workflow task type. The constructor passes the
 * fixed type ID, the localized name and the Action kind to ServiceBase. The Get*Service overrides
 * each return a new configuration, validation, report, license or dependency service for this
 * action. The configuration and report services receive this instance as their task type service,
 * while the validation, license and dependency services get only the module.
 */
using System;
using System.Text;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AddAutoApprovedUser
{
    /// <summary>
    /// The attributes place this action in the approvals category and tie it to case work items.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Case)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// This identifier names the action type; changing it would separate existing
        /// configurations from this service.
        /// </summary>
        public const string ActionTypeID = "637DCEEC-7322-46F5-9B5C-03A6C1E9F570";
        /// <summary>
        /// The name is localized once, when the class is first initialized, and is then passed to
        /// the base constructor for every instance.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_ADDAUTOAPPRUSER");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            // Fixed help topic for this action.
            get { return 1134L; }
        }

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
            // Licensing goes through the approval engine license service, as it does for the other
            // approval actions.
            return new WFApprovalEngineLicenseService(Module);
        }

        /// <summary>
        /// Property-sourced users need their property declared as a dependency.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService() =>
            new DependencyService(Module);
    }
}
