/*
 * Registers the action that sets a keyword to the queue entry date with the configuration module.
 * The base constructor receives the action type ID, a localized name and the Action task type.
 * Three factory overrides supply the configuration, validation and report services, each built on
 * the shared Module. No dependency-service factory is overridden here, so that part comes from the
 * base class.
 */
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordSameAsEntryToQueueDate;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordSameAsEntryToQueueDate
{
    /// <summary>
    /// Configuration entry point for the action that sets a keyword to the queue entry date, for
    /// document and queue work items.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Queue)]
    [TaskTypeKeywordCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The static ActionTypeID is initialized before any instance constructor runs, so the
        /// value passed to the base is already set.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_SET_KEYWORD_SAME_AS_ENTRY_TO_QUEUE_DATE"), TaskType.Action)
        {
        }

        /// <summary>
        /// Help topic 1092 sits between the property-value action (1091) and the user-name action
        /// (1093).
        /// </summary>
        public override long HelpTopicID => 1092;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// This binding uses the DocSetKeywordSameAsEntryToQueueDate enum member.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DocSetKeywordSameAsEntryToQueueDate);
    }
}
