using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Has the client print documents.
    /// </summary>
    public class PrintSuspendedTask : ISuspendedTask, ISuspendedTaskSecurityClearances
    {
        public PrintSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.Print; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public bool ShowPrintDialog { get; set; }

        public bool FirstRevision { get; set; }

        public long PrintQueueID { get; set; }

        public long PrintFormatID { get; set; }

        public bool PrintRange { get; set; }

        public long PageStart { get; set; }

        public long PageEnd { get; set; }

        public List<IWorkItem> Documents { get; set; } = new List<IWorkItem>();

        /// <summary>
        /// The clearances the client needs for the items the task hands it.
        /// </summary>
        public IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; set; } = Enumerable.Empty<IWorkflowSecurityClearanceBroker>();
    }
}
