/*
 * Registers the check-out document action as a task type for document work items, in the same way
 * as the check-in service but also supplying a configuration report service. Attributes set its
 * category, content type and Foundation ownership. The constructor hands ServiceBase the action
 * type ID and the localized display name.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CheckOutDocument;
using WorkItemType = Meldanix.Workflow.WorkItemType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CheckOutDocument
{
    /// <summary>
    /// Task type service for the CheckOutDocument action.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once at class initialization from ActionType.DocCheckOutDocument and shared by
        /// every instance.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DocCheckOutDocument);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_CHECK_OUT_DOCUMENT"), TaskType.Action) { }

        public override long HelpTopicID => (long)HelpTopicIDs.Action_CheckOutDocument;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
            => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.OneWay, SupportedWorkItemContentTypes);

        /// <summary>
        /// Each factory method builds a new service on every call; the configuration and report
        /// services get this instance as their task type service.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Yields one related type, the check-in action.
            yield return WorkflowUtils.GetActionTypeID(ActionType.CheckInDocument);
        }
    }
}
