/*
 * Registers the set-property-to-repository-value action type. It gives the type a fixed ID, a
 * localized name, an owner and support for all work item types, and hands out the validation,
 * configuration and report services. Each getter creates a new service instance, passing this
 * service's module and, where needed, the service itself as the task type service.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToRepositoryValue
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Localization;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    [TaskTypePropertyCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.MeldanixSoftware)]
    class Service : ServiceBase
    {
        public const string ActionTypeID = "5E316CB3-F1BF-413D-A7C5-575FDD86215D";
        /// <summary>
        /// As a static field, the name is localized once, when the class is first initialized, and
        /// every later instance reuses that string.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_WF_SET_PROPERTY_TO_REPOSITORY_VALUE");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Fixed help topic number for this action type.
        /// </summary>
        public override long HelpTopicID => 1148;

        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        /// <summary>
        /// The service passes itself as the ITaskTypeService that the configuration and report
        /// services expect.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
    }
}
