/*
 * Registers the notification workflow action with the base service and hands out its
 * configuration, validation, license, report and dependency services, each built on the shared
 * module.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    [SupportsWorkItemContentType(WorkItemType.Image)]
    [TaskTypeWorkViewCategory]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier passed to the base constructor together with the localized name and
        /// TaskType.Action.
        /// </summary>
        public const string ActionTypeID = "54C32805-D1A3-473A-9E78-C867F3BE27E0";
        /// <summary>
        /// Resolved once, when the class is first initialized, so it keeps the localization active
        /// at that moment. It is a mutable static field, not a constant.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_SEND_NOTIFICATION");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get
            {
                return 10010;
            }
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each factory call creates a new service instance; the configuration and report
            // services also receive this task type.
            return new ConfigurationService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
                
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
