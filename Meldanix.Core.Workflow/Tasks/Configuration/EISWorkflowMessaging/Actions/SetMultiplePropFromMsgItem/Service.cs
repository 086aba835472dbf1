/*
 * Registers the set-multiple-properties-from-message-item action with the workflow task framework.
 * The constructor passes ServiceBase the fixed type ID, the localized name and TaskType.Action.
 * Each Get...Service override builds a new companion service on the shared Module, and the
 * configuration and report services also receive this task type. The attributes limit the action
 * to document work items in the messaging category.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [EISMessagingCategory]
    [TaskTypeOwner(TaskTypeOwner.MeldanixUniversalServices)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Resolved once when the type is first used, in the culture current at that time.
        /// </summary>
        public static string ActionName = Strings.GetString(nameof(Strings.STR_WF_SET_PROP_MSGITEM));

        /// <summary>
        /// Keys stored workflows to this action; changing it breaks existing configurations.
        /// </summary>
        public const string ActionTypeID = "2F0E93DC-A9C7-42F4-B84C-3E07473974F0";

        /// <summary>
        /// ActionName is a static field, so its initializer has already run before any instance
        /// reaches this constructor.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        { }

        public override long HelpTopicID => 10119L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // Besides the configuration, validation, report and license services, this action also
            // supplies a dependency service, which reports the property names it configures.
            return new DependencyService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
    }
}
