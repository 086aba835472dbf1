using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows a WorkView object on a screen for the user to fill in.
    /// </summary>
    public class DisplayWorkViewObjectForInputSuspendedTask : ISuspendedTask
    {
        public DisplayWorkViewObjectForInputSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayWorkViewObjectForInput; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long ObjectID { get; set; }

        public long ClassID { get; set; }

        public long ScreenID { get; set; }
    }
}
