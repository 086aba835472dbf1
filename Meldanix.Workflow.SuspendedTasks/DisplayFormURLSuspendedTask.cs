using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows the form at a URL to the user and takes back the posted fields and keyword records.
    /// </summary>
    public class DisplayFormURLSuspendedTask : DisplayFormSuspendedTask
    {
        public DisplayFormURLSuspendedTask(IWorkItem workItem)
            : base(workItem)
        {
        }

        public override SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayFormURL; }
        }

        /// <summary>
        /// The address of the form shown.
        /// </summary>
        public string URL { get; set; }
    }
}
