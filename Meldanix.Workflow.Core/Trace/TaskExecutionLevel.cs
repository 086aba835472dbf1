namespace Meldanix.Workflow.Core.Trace
{
    /// <summary>
    /// Stack frames that the task execution classes' own trace helpers skip, so a trace line names
    /// the method that called the helper and not the helper itself.
    /// </summary>
    public enum TaskExecutionLevel
    {
        /// <summary>TaskListExecutor's private Trace wraps IWorkflowTrace.Write once.</summary>
        TaskListExecutor = 1
    }
}
