/*
 * Registers the increment/decrement property value action type. Its content type is None, and it
 * belongs to the property category. The constructor hands its static ID, localized name and Action
 * kind to ServiceBase. The factory methods supply configuration, validation, dependency and report
 * services. Only the configuration and report services receive this service in addition to Module.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue;
using System;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementPropertyValue
{
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SupportsWorkItemContentType(WorkItemType.None)]
    [TaskTypePropertyCategory()]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID is static and computed once, so the base constructor call can use it.
        /// </summary>
        public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.IncrementDecrementPropertyValue);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_PROP_INCREMENT_DECREMENT_PROP_VALUE"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1054L;

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        /// <summary>
        /// The dependency service reports the configured SrcProperty as the property this action
        /// relies on.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
    }
}
