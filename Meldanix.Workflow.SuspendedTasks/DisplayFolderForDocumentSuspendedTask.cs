using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows the folder of the item in the client.
    /// </summary>
    public class DisplayFolderForDocumentSuspendedTask : ISuspendedTask
    {
        public DisplayFolderForDocumentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayFolderForDocument; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }
    }
}
