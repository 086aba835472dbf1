/*
 * Registers the Remove User Assignment action as a workflow task type with its ID, localized name,
 * help topic, keywords and attributes. The base class obtains the per-concern services through the
 * Get… overrides. Each call creates a new service bound to Module, and the configuration and
 * report services also receive this instance as their task type service. The related task types
 * point to the assignment actions this one pairs with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using static Meldanix.Core.Workflow.Tasks.Configuration.Utility;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveUserAssignment
{
    [Attributes.TaskTypeSystemCategory]
    [Attributes.SupportsWorkItemContentType(WorkItemType.All)]
    [SuspendedTaskType(Meldanix.Workflow.Tasks.SuspendedTaskType.ActionQueueTask)]
    [TaskTypeOwner(TaskTypeOwner.OnBase)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from the action type enum. It is passed to the base constructor and
        /// identifies this task type.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.RemoveUserAssignment);
        /// <summary>
        /// The queue ID with DatabaseID -1 that the report service treats as "current queue"
        /// instead of looking up a real queue.
        /// </summary>
        public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.Queue, -1);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_REMOVE_USER_ASSIGNMENT"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1077;

        /// <summary>
        /// Tags the task type with the load-balancing keyword only.
        /// </summary>
        public override IEnumerable<string> MetaKeywords => new[] { StandardMetaKeywords.LoadBalancing };

        /// <summary>
        /// Built from the content types that the attributes above declare, which here is every work
        /// item type.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Exchange, SupportedWorkItemContentTypes);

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
        /// Lazily yields three related action IDs, in the order assign-user-ID, assign-user, then
        /// private queue task.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            yield return WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.AssignUserID);
            yield return WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.AssignUser);
            yield return WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.PrivateQueueTaskLite);
        }
    }
}
