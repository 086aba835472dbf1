/*
 * Registers the create-autofill-key-set-record action type for document and form work items. It
 * supplies its own configuration, validation and report services, passing this instance to the
 * configuration and report services as their task type service. Its ID and its related type ID are
 * both derived from action-type enum members through WorkflowUtils.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateAutofillKeySetRecord
{
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Document)]
    [SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Form)]
    [TaskTypeOwner(TaskTypeOwner.Workflow)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once when the type loads. The same call with KeysetReset gives the related type
        /// returned by GetRelatedTaskTypes.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(global::Meldanix.Workflow.Tasks.ActionType.CreateAutofillKeySetRecord);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEYSET_CREATE_AF_RECORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1023;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                // Passes SupportedWorkItemContentTypes with the mode that limits related
                // configuration to those content types only.
                return TaskTypeRelatedConfigurationInfo.Create(global::Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.OnlySupportedWorkItemContentTypes, SupportedWorkItemContentTypes);
            }
        }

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

        protected override System.Collections.Generic.IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Wraps the key set reset action's ID as the sequence of related task types.
            return WorkflowUtils.GetActionTypeID(global::Meldanix.Workflow.Tasks.ActionType.KeysetReset).AsEnumerable();
        }
    }
}
