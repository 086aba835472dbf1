using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows items to the user in the client.
    /// </summary>
    public class DisplaySuspendedTask : ISuspendedTask
    {
        public DisplaySuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public virtual SuspendedTaskType Type
        {
            get { return SuspendedTaskType.Display; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The items shown.
        /// </summary>
        public IEnumerable<IWorkItem> DisplayItems { get; set; }

        /// <summary>
        /// Where the client shows them.
        /// </summary>
        public Meldanix.Workflow.Shared.DisplayItemType DisplayType { get; set; }

        /// <summary>
        /// The queue the task runs in; -1 for none.
        /// </summary>
        public long QueueID { get; set; }
    }
}
