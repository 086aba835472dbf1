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
}
