/*
 * Registers the set-recipients action type. The attributes place it in the notifications category
 * for all work item types. The overrides create the configuration, validation, report and
 * dependency services, each built on the same module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients
{
    [TaskTypeNotificationsCategory()]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.AllTypes)]
    [TaskTypeOwner(TaskTypeOwner.Workflow)]
    internal class Service : Meldanix.Core.Workflow.Tasks.Configuration.ServiceBase
    {
        /// <summary>
        /// Fixed type id passed to the base constructor together with the localized name.
        /// </summary>
        public const string ActionTypeID = "EDDF50AF-5BFB-42BE-ACB6-CA66E317423A";

        /// <summary>
        /// Localized once, when the type is initialized, so it reflects the culture active at that
        /// moment.
        /// </summary>
        public static System.String ActionName = Meldanix.Localization.Strings.GetString("STR_OS_NOTI_RECIPIENTS_PROPERTY");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        /// <inheritdoc/>
        public override long HelpTopicID => 10093L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);

        protected override ITaskTypeDependencyService GetDependencyService()
            => new DependencyService(Module);
    }
}
