/*
 * Registers the set-property-to-expression action as a task type in the property category. It
 * passes ServiceBase its ID from the action type table, a localized name and the action kind.
 * Configuration, validation, dependency and report services are built fresh on each call from the
 * module, and the configuration and report services are also given this task type.
 */
using static Meldanix.Common.Core.WorkflowUtils;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToExpression
{
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Localization;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;
    using System;

    /// <summary>
    /// Offered for every work item type; this action has no import/export service.
    /// </summary>
    [TaskTypePropertyCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.MeldanixSoftware)]
    class Service : ServiceBase
    {
        /// <summary>
        /// The type ID comes from the shared action type table, not from a constant.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SetPropertyToExpression);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_WFACTION_SET_PROP_TO_EXPR"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1110;

        /// <summary>
        /// Each call returns a new instance, so callers get a separate object each time.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
    }
}
