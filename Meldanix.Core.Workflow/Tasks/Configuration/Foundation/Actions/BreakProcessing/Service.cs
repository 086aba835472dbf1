using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BreakProcessing;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BreakProcessing
{
    /// <summary>
    /// The configuration service for the Break Workflow Processing System Action.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeSystemCategory]
    [TaskTypeOwner(TaskTypeOwner.None)]
    sealed class Service : ServiceBase
    {
        /// <summary>
        /// Constant containing the Break Workflow Processing System Action's Type ID.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.BreakProcessing);

        /// <summary>
        /// The display name is localized each time a service is constructed.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_BREAK_PROCESSING"), TaskType.Action)
        {
        }

        /// <summary>
        /// Gets the id of the online help topic associated with this Workflow Service.
        /// </summary>
        public override long HelpTopicID
        {
            // Fixed help topic number for this action.
            get { return 1008; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
