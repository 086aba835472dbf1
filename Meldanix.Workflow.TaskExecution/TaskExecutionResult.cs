using System;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.TaskExecution
{
    /// <summary>
    /// What a task list run left behind: the task it suspended on (to be resumed), the work items
    /// it could not process and why, and for API tasks the task and the item it created.
    /// </summary>
    public class TaskExecutionResult
    {
        /// <summary>
        /// A run that did nothing and suspended nothing. Callers only read it, never change it.
        /// </summary>
        public static TaskExecutionResult None => new TaskExecutionResult();

        /// <summary>
        /// ID of the task executor that ran the tasks.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The task the run suspended on, or null when it ran to the end.
        /// </summary>
        public ISuspendedTask SuspendedTask { get; set; }

        public IReadOnlyList<WorkItemID> FailedNotInQueueWorkItems { get; set; }

        /// <summary>
        /// Work items locked by other users, each with the ID that goes with it.
        /// </summary>
        public IEnumerable<Tuple<WorkItemID, long>> FailedLockWorkItems { get; set; }

        public IReadOnlyList<WorkItemID> FailedTakeOwnshipWorkItems { get; set; }

        /// <summary>
        /// ID of the queue the tasks ran in; 0 when they ran in none.
        /// </summary>
        public long QueueID { get; set; }

        public WorkItemID CurrentWorkItemID { get; set; }

        public LastExecutionStatus LastExecutionStatus { get; set; }

        public IApiTask ApiTask { get; set; }

        public IWorkItem ApiTaskCreatedWorkItem { get; set; }
    }
}
