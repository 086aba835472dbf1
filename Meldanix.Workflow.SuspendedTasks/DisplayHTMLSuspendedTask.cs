using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows an HTML page to the user and takes back the posted fields.
    /// </summary>
    public class DisplayHTMLSuspendedTask : ISuspendedTask
    {
        public DisplayHTMLSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayHTML; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The page shown.
        /// </summary>
        public string HTML { get; set; }

        /// <summary>
        /// The fields the user posted.
        /// </summary>
        public PostData PostData { get; set; }
    }
}
