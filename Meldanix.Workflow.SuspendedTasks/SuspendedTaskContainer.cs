using System;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Wraps the suspended task that a task started by an action (an add to another life cycle, a
    /// copy, a transition) returned, so the action gets it back on Resume and hands it to the
    /// engine to resume; it shows the wrapped task's type and item.
    /// </summary>
    public class SuspendedTaskContainer : ISuspendedTask
    {
        public SuspendedTaskContainer(ISuspendedTask suspendedTask)
        {
            SuspendedTask = suspendedTask;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTask.Type; }
        }

        public IWorkItem WorkItem
        {
            get { return SuspendedTask.WorkItem; }
        }

        /// <summary>
        /// The wrapped suspended task.
        /// </summary>
        public ISuspendedTask SuspendedTask { get; private set; }

        /// <summary>
        /// The related items still to be processed when the wrapped task suspended.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }

        /// <summary>
        /// Resumes the wrapped task; returns the task it suspended on again, or null when it ran
        /// to its end.
        /// </summary>
        public ISuspendedTask Resume(ILegacyWorkflow legacyWorkflow)
        {
            return legacyWorkflow.SuspendedTask_Resume(SuspendedTask);
        }
    }
}
