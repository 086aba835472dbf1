/*
 * Registers the increment/decrement keyword action type with the configuration framework. The
 * attributes mark it as a foundation action for documents and folders in the keyword category. The
 * constructor passes its computed ID, localized name and Action kind to ServiceBase. The factory
 * overrides return fresh configuration, validation and report services. The configuration and
 * report services also receive this service as their task type service. Three other keyword
 * actions are offered as related types.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementKeyword
{
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeKeywordCategory()]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID is computed once, when the type is initialized. Because it is static, the
        /// constructor can pass it to the base constructor call below.
        /// </summary>
        public static readonly System.Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.IncrementDecrementKeyword);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_KEY_INCREMENT_DECREMENT_KEYWORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1053L;

        /// <summary>
        /// This is rebuilt on every access and pairs the related-type mode with the content types
        /// this action supports.
        /// </summary>
        public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
            => Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create(
                TaskTypeRelatedConfigurationInfoMode.RelatedTypesSupportingSameContentTypes,
                SupportedWorkItemContentTypes);

        /// <summary>
        /// Each call creates a new ConfigurationService instance and passes this task type service
        /// to it.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        /// <summary>
        /// This is an iterator, so the three IDs are computed anew each time the sequence is
        /// enumerated, in this order.
        /// </summary>
        protected override IEnumerable<System.Guid> GetRelatedTaskTypes()
        {
            yield return Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.SetSingleKeywordValue);
            yield return Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.NullKeyword);
            yield return Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.EditKeyword);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
    }
}
