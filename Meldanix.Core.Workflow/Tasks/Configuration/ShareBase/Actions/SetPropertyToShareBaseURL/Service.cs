/*
 * Registers the set-property-to-ShareBase-link action type with its ID, localized name and help
 * topic. It also hands out the configuration, validation, report and dependency services that act
 * on this type's settings.
 */
using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
    /// <summary>
    /// These attributes place the action in the ShareBase category and mark normal work items as
    /// the supported content type.
    /// </summary>
    [TaskTypeShareBaseCategory]
    [SupportsWorkItemContentType(WorkItemType.Normal)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "39404A8F-6F01-4994-94E8-3956DB833560";
        public static readonly ItemID CurrentQueueID = new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Queue, -1);
        /// <summary>
        /// This is a static field, so the localized name is looked up once, when the type
        /// initializes, and then passed to the base constructor.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_WF_SET_PROP_TO_SHAREBASE_LINK");
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        { }

        public override long HelpTopicID => 1141L;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.Supported, SupportedWorkItemContentTypes);

        /// <summary>
        /// Each getter creates a new service object on every call. The configuration and report
        /// services receive this instance as their ITaskTypeService.
        /// </summary>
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
