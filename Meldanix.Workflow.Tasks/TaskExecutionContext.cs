namespace Meldanix.Workflow.Tasks;

/// <summary>
/// The kind of run a task executes in.
/// </summary>
public enum TaskExecutionContext
{
  None,
  Timer,
  AdHocTask,
  SystemWork,
  UserWork,
  SystemTask,
  // A run inside the workflow task service, where timers execute (Timer sets it; the executor
  // stops a batch on a break-timer result in it).
  Service,
  TaskService = Service,
}
