using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow {
  /// <summary>
  /// An action or a rule of a life cycle: a task that runs its task type's execution on a work
  /// item, resumes it when it was suspended, and logs its execution.
  /// </summary>
  public interface IActionOrRule : ITask {
    /// <summary>
    /// Runs the task on the work item and returns the result code of its task type.
    /// </summary>
    ExecutionResult Execute(ISession session, IWorkItem item, ITaskExecutionArgs executionArgs);

    /// <summary>
    /// Resumes the task after the suspended task it returned has been answered.
    /// </summary>
    ExecutionResult Resume(ISession session, IWorkItem item, ISuspendedTask resumedTask, string resumedTaskState, ITaskExecutionArgs executionArgs);

    /// <summary>
    /// Writes the execution of the task on the work item to the workflow log.
    /// </summary>
    void LogTaskExecution(ISession session, IWorkItem item, IWorkflowTrace workflowTrace, IQueue queue);
  }
}
