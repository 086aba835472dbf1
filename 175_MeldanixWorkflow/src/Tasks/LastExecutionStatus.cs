namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Outcome of the previous task, as read by the check last execution result rule.
/// </summary>
public enum LastExecutionStatus
{
  /// <summary>
  /// True is 0 and False is 1, so these values differ from SuspendedTaskResult.
  /// </summary>
  True,
  False,
}
