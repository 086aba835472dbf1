/*
 * Registers the approve-or-reject item action. It hands out the services that configure, validate,
 * report on, license and track dependencies for that action. Each Get method builds a new service
 * on the shared Module. The configuration and report services also receive this instance as their
 * task type service.
 */
using System;
using System.Text;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ApproveRejectItem
{
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Case)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier for this action type, passed to the base together with the localized
        /// name and TaskType.Action.
        /// </summary>
        public const string ActionTypeID = "94308261-ADB2-4E47-B374-34BCBC3E1FBF";
        /// <summary>
        /// Read once when the class is initialized, so the name keeps the localization that was in
        /// effect at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_APPRORREJ_ITEM");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 1114L; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passing this lets the configuration service reach the task type it configures.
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

        /// <summary>
        /// The dependency service reports the PropertyName setting, which names the property that
        /// supplies the acting user.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService() =>
            new DependencyService(Module);
    }
}
