using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using System;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignOwnership
{
    /// <summary>
    /// The Set Ownership Service.
    /// WorkFlow Auto-generated GUID
    /// 44d102b9-7a37-4e1b-ab91-37b08b7e0e82.
    /// </summary>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.WorkflowFeature)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Action ID.
        /// </summary>
        public const string ActionTypeID = "44D102B9-7A37-4E1B-AB91-37B08B7E0E82";

        /// <summary>
        /// Action Name.
        /// </summary>
        public static string ActionName = Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_WF_TAKE_OWNERSHIP");

        /// <summary>
        /// Supports the current queue indicator.
        /// </summary>
        public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.Queue, -1);


        /// <summary>
        /// The Current LifeCycle ID.
        /// </summary>
        public static readonly ItemID CurrentLCID = new ItemID(RepositoryItemType.LifeCycle, -1);


        /// <summary>
        /// Initializes a new instance of the <see cref="Service" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Gets the Help Topic Id.
        /// </summary>
        public override long HelpTopicID => 1105;

        /// <summary>
        /// Gets the Task Type Related Configuration Info.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(
                TaskTypeRelatedConfigurationInfoMode.IntersectFollowingTasksConfiguration,
                SupportedWorkItemContentTypes);

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        /// <returns>The configuration service.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each getter builds a new service bound to this module. The configuration and report
            // services also receive this task type. CurrentQueueID and CurrentLCID use database ID
            // -1 as markers for "current" rather than a stored item.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Gets the validation service.
        /// </summary>
        /// <returns>The validation service.</returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation only needs the module, so this task type is not passed in.
            return new ValidationService(Module);
        }

        /// <summary>
        /// Gets the configuration report service.
        /// </summary>
        /// <returns>The configuration report service.</returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report resolves queue, user, keyword type and other queue IDs itself, and shows
            // the current-queue marker as placeholder text.
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Gets the dependency service.
        /// </summary>
        /// <returns>The dependency service.</returns>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // Dependencies cover only the configured property name, and only when it is non-blank.
            return new DependencyService(Module);
        }
    }
}
