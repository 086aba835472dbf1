/*
 * Registers the set-keyword-from-property-value action for configuration. The base constructor
 * receives the action type ID, a localized display name and the Action task type. The four factory
 * overrides give the base class its configuration, validation, dependency and report services,
 * each built on the same Module.
 */
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordFromPropertyValue
{
    /// <summary>
    /// Configuration entry point for the action that sets a keyword from a property value. It is
    /// categorised under properties, not keywords.
    /// </summary>
    [TaskTypePropertyCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Queue)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_PROP_SET_KEYWORD_FROM_PROP_VALUE"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1091;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation always checks the keyword type ID and the property name. It checks the
            // replace-value settings only when the style is replace.
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// As a static field, this is set before any instance exists, so the constructor can pass
        /// it to the base.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SetKeywordFromPropertyValue);
    }
}
