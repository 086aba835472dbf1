/*
 * Registers the action as a task type and creates its configuration, validation, license, report
 * and dependency services. The attributes place it in the WorkView category with WorkView
 * ownership and content type, and give CloseObject as its suspended task type. Each Get...Service
 * method builds a new service on every call around the shared Module; the configuration and report
 * services also receive this instance as their task type service.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    [TaskTypeWorkViewCategory]
    [SuspendedTaskType(SuspendedTaskType.CloseObject)]
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [SupportsWorkItemContentType(WorkItemType.Workview)]
    class Service : ServiceBase
    {
        #region Fields
        /// <summary>
        /// Static initializer: the localized name is looked up once, when the type is initialized,
        /// and the same string is then passed to every constructed Service.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_CLOSE_OBJECT");
        public const string ActionTypeID = "B20BE737-43CA-4940-86B9-963465342410";
        #endregion Fields

        #region Constructors

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }
        #endregion Constructors

        public override long HelpTopicID => 10117L; 

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

    }
}
