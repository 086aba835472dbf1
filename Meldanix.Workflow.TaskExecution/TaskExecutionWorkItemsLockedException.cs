using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.TaskExecution
{
    /// <summary>
    /// Thrown at the end of a finished task run when some items could not be processed because
    /// other users held their locks.
    /// </summary>
    public class TaskExecutionWorkItemsLockedException : TaskExecutionException
    {
        public TaskExecutionWorkItemsLockedException(string message, IEnumerable<Tuple<WorkItemID, long>> lockedWorkItems)
            : base(message)
        {
            LockedWorkItems = lockedWorkItems == null ? new List<Tuple<WorkItemID, long>>() : lockedWorkItems.ToList();
        }

        /// <summary>
        /// Each locked item with the ID of the user holding its lock.
        /// </summary>
        public IEnumerable<Tuple<WorkItemID, long>> LockedWorkItems { get; private set; }
    }
}
