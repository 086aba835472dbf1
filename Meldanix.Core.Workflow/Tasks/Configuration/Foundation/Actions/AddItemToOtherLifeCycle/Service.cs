/*
 * Registers the add-to-other-life-cycle action as a workflow task type. Its ID comes from
 * ActionType.AddDocumentToOtherLifeCycle and its name is a localized string. The attributes mark
 * it as workflow-owned, system-category, and usable for every work item type except case files.
 * The overrides hand out the configuration, validation, add-or-transition info, report and
 * dependency services, passing the shared module and, where a service needs it, this task type.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddItemToOtherLifeCycle
{
    [TaskTypeOwner(TaskTypeOwner.Workflow)]
    [SupportsWorkItemContentType(WorkItemType.All, ExceptWorkItemType = WorkItemType.CaseFile)]
    [TaskTypeSystemCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Static so the ID is computed once and can be passed to the base constructor.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.AddDocumentToOtherLifeCycle);

        public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_ADD_DOCUMENT_TO_OTHER_LIFECYCLE"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1001;

        /// <summary>
        /// Marks this task type as owner of related keywords for the content types its attributes
        /// allow.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.IsRelatedKeywordsOwner, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override ITaskTypeAddOrTransitionItemInfoService GetAddOrTransitionItemInfoService() => new AddOrTransitionItemInfoService(Module, this);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);

        /// <summary>
        /// Links this action to the remove-from-life-cycle action as its related task type.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes() => EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.RemoveDocumentFromLifeCycle));

        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
    }
}
