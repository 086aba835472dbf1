using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user assign a document to reading groups in the client.
    /// </summary>
    public class NewReadingGroupAssignmentSuspendedTask : ISuspendedTask
    {
        public NewReadingGroupAssignmentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.NewReadingGroupAssign; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long DocumentIDToAssign { get; set; }

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }
    }
}
