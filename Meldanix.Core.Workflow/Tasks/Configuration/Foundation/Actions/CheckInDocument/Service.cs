/*
 * Registers the check-in document action as a task type for document work items. The attributes
 * place it in the document category under Foundation ownership. The constructor passes its action
 * type ID and localized name to ServiceBase, and the overrides supply the help topic,
 * configuration and validation services, and the check-out action as a related type.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CheckInDocument;
using WorkItemType = Meldanix.Workflow.WorkItemType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CheckInDocument
{
    /// <summary>
    /// Task type service for the CheckInDocument action.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once when the class is initialized and shared by every instance.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DocCheckInDocument);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_CHECK_IN_DOCUMENT"), TaskType.Action) { }

        public override long HelpTopicID => (long)HelpTopicIDs.Action_CheckInDocument;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
            => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.OneWay, SupportedWorkItemContentTypes);

        /// <summary>
        /// A new service is created on each call, and this instance is passed in as its task type
        /// service.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            yield return WorkflowUtils.GetActionTypeID(ActionType.CheckOutDocument);
        }
    }
}
