/*
 * Registers the set-priority action as a workflow task type. The constructor passes ServiceBase
 * the ID from the shared action type table, a localized display name and the action kind. The
 * overrides supply the help topic, how related configuration is shared, and one factory per
 * concern. Each factory creates a new service bound to the module, and the configuration and
 * report services also receive this task type.
 */
using static Meldanix.Common.Core.WorkflowUtils;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPriorityOnItem
{
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Localization;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Listed under system tasks, not property tasks.
    /// </summary>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.MeldanixSoftware)]
    class Service : ServiceBase
    {
        /// <summary>
        /// Initialised before any instance is built and passed to the base constructor, so the
        /// registered ID and this field are always the same value.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SetPriority);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_SET_PRIORITY"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1095;
        
        /// <summary>
        /// Marks the configuration as dependent on related task types for the same work item types
        /// this action supports.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Dependent, this.SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        /// <summary>
        /// Links this action to the get-priority action.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes() => WorkflowUtils.GetActionTypeID(ActionType.GetPriority).AsEnumerable();
        /// <summary>
        /// A dependency service is supplied, but no import/export service factory is overridden in
        /// this class.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
    }
}
