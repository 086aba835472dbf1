/*
 * Registers the print batch action as a document-only action type with its own ID, localized name
 * and help topic, and hands out the configuration, validation and report services the workflow
 * tools use for it. Each Get call builds a new service around the shared Module, and the
 * configuration and report services also receive this service.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintBatch;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintBatch
{
    /// <summary>
    /// The SuspendedTaskType attribute pairs with the validator, which reports PrintDocument when a
    /// run may pause for the user.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.DocumentsPlugin)]
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SuspendedTaskType(SuspendedTaskType.PrintDocument)]
    class Service : ServiceBase
    {
        /// <summary>
        /// Read once when the type loads; a separate ID from the print document action.
        /// </summary>
        public static readonly System.Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.PrintBatchAction);

        public Service(ConfigurationModule module) 
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_PRINT_BATCH"), TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            // Help topic for the batch action; print document uses 1061.
            get { return 1060; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passing this lets the configuration service refer back to the task type it belongs
            // to.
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
    }
}
