using System;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Pauses the execution before the next task while stepping on from a breakpoint.
    /// </summary>
    public class StepBreakpointSuspendedTask : ISuspendedTask
    {
        /// <summary>
        /// The kind of task the breakpoint stopped at.
        /// </summary>
        public enum TaskTypeEnum
        {
            Standard,
            Pull,
            SubFlow,
            Action,
            Rule,
            TaskList,
        }

        public StepBreakpointSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.StepBreakpoint; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The task the breakpoint stopped at, and the life cycle and queue it belongs to.
        /// </summary>
        public long TaskID { get; set; }

        public string TaskName { get; set; }

        public long LifeCycleID { get; set; }

        public string LifeCycleName { get; set; }

        public long QueueID { get; set; }

        public string QueueName { get; set; }

        public TaskTypeEnum TaskType { get; set; }

        /// <summary>
        /// The localized name of the kind of task (action, rule, task list) shown to the user.
        /// </summary>
        public string TaskTypeName { get; set; }
    }
}
