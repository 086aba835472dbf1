using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Runs a VBScript on the client.
    /// </summary>
    public class ExecuteVBScriptSuspendedTask : ISuspendedTask
    {
        public ExecuteVBScriptSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.ExecuteVBScript; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long VBScriptID { get; set; }

        public long BatchDocumentsRemaining { get; set; }

        /// <summary>
        /// The session property bag, as XML; the changed bag when the task resumes.
        /// </summary>
        public string SessionPropertyBag { get; set; }
    }
}
