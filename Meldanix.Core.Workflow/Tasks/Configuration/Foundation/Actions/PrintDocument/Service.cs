/*
 * Registers the print document action as a workflow task type. Its attributes mark it as a
 * document-category action for document work items that can create PrintDocument suspended tasks.
 * Its overrides hand out the configuration, validation and report services for the action and link
 * it to the print documents action type.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintDocument;
using System;
using Strings = Meldanix.Localization.Strings;
using WorkflowUtils = Meldanix.Common.Core.WorkflowUtils;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintDocument
{
    [TaskTypeOwner(TaskTypeOwner.DocumentsPlugin)]
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SuspendedTaskType(SuspendedTaskType.PrintDocument)]
    class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from the action type enum; it is the identity passed to the base
        /// constructor.
        /// </summary>
        public static readonly System.Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.PrintDocumentAction);

        public Service(ConfigurationModule module) 
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_PRINT_DOCUMENT"), TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 1061; }
        }

        /// <summary>
        /// Reports the action as a potential subflow for the content types declared by the
        /// SupportsWorkItemContentType attribute.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get { return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.PotentialSubflow, SupportedWorkItemContentTypes); }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // This instance is passed as the owning task type service.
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
        /// Returns a one-element sequence holding the print documents action type ID.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Guid> GetRelatedTaskTypes()
        {
            return EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(ActionType.PrintDocumentsAction));
        }
    }
}
