using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows a WorkView object in the client.
    /// </summary>
    public class DisplayWorkViewObjectSuspendedTask : ISuspendedTask
    {
        public DisplayWorkViewObjectSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayWorkViewObject; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long ObjectID { get; set; }

        public long ClassID { get; set; }

        public long DisplayObjectType { get; set; }

        public long ScreenID { get; set; }
    }
}
