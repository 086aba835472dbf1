using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Shows an electronic form to the user for input.
    /// </summary>
    public class DisplayElectronicFormSuspendedTask : ISuspendedTask, ISuspendedTaskSecurityClearances
    {
        public DisplayElectronicFormSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayElectronicForm; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The electronic form shown.
        /// </summary>
        public IDocument EForm { get; set; }

        /// <summary>
        /// Set when the user cancelled at least one form of the sequence.
        /// </summary>
        public bool CancelPressedOnAtLeastOneForm { get; set; }

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }

        /// <summary>
        /// The clearances that let the client reach the items of the task; none unless the task
        /// sets them.
        /// </summary>
        public IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; set; } = Enumerable.Empty<IWorkflowSecurityClearanceBroker>();
    }
}
