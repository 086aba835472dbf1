/*
 * Registers the add-keyword action as a workflow task type. Its ID comes from
 * ActionType.AddKeyword, it sits in the keyword category, and it is limited to documents and
 * folders. It supplies configuration, validation and report services, and links delete-keyword as
 * its related task type.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeyword
{
    [TaskTypeOwner(TaskTypeOwner.Workflow)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeKeywordCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Static so the ID is computed once and can be used in the base constructor call.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.AddKeyword);

        public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_ADD_KEYWORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1002;

        /// <summary>
        /// Marks this task type as owner of related keywords for documents and folders, the types
        /// its attributes allow.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.IsRelatedKeywordsOwner, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);

        protected override IEnumerable<Guid> GetRelatedTaskTypes() => EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(ActionType.DeleteKeyword));
    }
}
