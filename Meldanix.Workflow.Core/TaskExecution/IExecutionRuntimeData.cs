/*
 * Keeps per-execution outcomes for work items: which failed to lock, were not in the queue, failed
 * to take ownership, were transitioned, deleted or set for auto check-in. It also keeps cached
 * primary work items and the last execution status. Each Add method feeds the matching read-only
 * sequence, and only auto check-in and cached entries have Remove methods.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.TaskExecution
{
    internal interface IExecutionRuntimeData
    {
        /// <summary>
        /// Each entry pairs a work item with the user ID that was passed to
        /// AddFailedToLockWorkItem.
        /// </summary>
        IEnumerable<System.Tuple<WorkItemID, long>> FailedLockWorkItems { get; }
        IEnumerable<WorkItemID> FailedNotInQueueWorkItems { get; }
        IEnumerable<WorkItemID> FailedTakeOwnshipWorkItems { get; }
        IEnumerable<WorkItemID> WorkItemsTransitioned { get; }
        IEnumerable<WorkItemID> WorkItemsDeleted { get; }
        IEnumerable<WorkItemID> AutoCheckInWorkItems { get; }
        IEnumerable<IWorkItem> CachedPrimaryWorkItems { get; }

        LastExecutionStatus LastExecutionStatus { get; set; }

        void AddFailedToLockWorkItem(WorkItemID workItemID, long userID);
        void AddFailedNotInQueueWorkItem(WorkItemID workItemID);
        void AddFailedTakeOwnershipWorkItem(WorkItemID workItemID);
        void AddWorkItemTransitioned(WorkItemID workItemID);
        void AddWorkItemDeleted(WorkItemID workItemID);
        void AddAutoCheckInWorkItem(WorkItemID workItemID);
        void RemoveAutoCheckInWorkItem(WorkItemID workItemID);
        void AddCachedPrimaryWorkItem(IWorkItem workItem);
        void RemoveCachedPrimaryWorkItem(IWorkItem workItem);
    }
}
