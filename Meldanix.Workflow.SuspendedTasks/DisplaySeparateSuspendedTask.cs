/*
 * Reuses everything DisplaySuspendedTask carries (the items shown, the display type, the queue and
 * the result) and differs only in the task type it reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows items to the user in a separate window.
    /// </summary>
    public class DisplaySeparateSuspendedTask : DisplaySuspendedTask
    {
        public DisplaySeparateSuspendedTask(IWorkItem workItem)
            : base(workItem)
        {
        }

        /// <summary>
        /// Overrides the virtual Type, so a caller holding a DisplaySuspendedTask reference still
        /// reads DisplaySeparate.
        /// </summary>
        public override SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplaySeparate; }
        }
    }
}
