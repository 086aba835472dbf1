/*
 * Registers the check-notification-completed rule type with its configuration, validation and
 * report services. Unlike the set-recipients action, it does not override the dependency service.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Rules.CheckNotificationCompleted
{
    [TaskTypeNotificationsCategory()]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.AllTypes)]
    [TaskTypeOwner(TaskTypeOwner.Workflow)]
    internal class Service : Meldanix.Core.Workflow.Tasks.Configuration.ServiceBase
    {
        /// <summary>
        /// Fixed type id passed to the base constructor as a Rule together with the localized name.
        /// </summary>
        public const string RuleTypeID = "E5193E9B-7E28-4EFB-B491-BD784E4B9FE6";

        /// <summary>
        /// Localized once, when the type is initialized.
        /// </summary>
        public static System.String RuleName = Meldanix.Localization.Strings.GetString("STR_OS_CHK_NOTI_COMPLETED");

        public Service(ConfigurationModule module) : base(module, RuleTypeID, RuleName, TaskType.Rule) { }

        /// <inheritdoc/>
        public override long HelpTopicID => 10092L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);
    }
}
