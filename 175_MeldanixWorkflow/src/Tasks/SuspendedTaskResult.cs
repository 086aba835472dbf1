namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Numbering starts at 1, so a value of 0 is not a defined result.
/// </summary>
public enum SuspendedTaskResult
{
  True = 1,
  False = 2,
  Cancel = 3,
  Retry = 4,
  /// <summary>
  /// The answers of a question box: Yes is True, No is False.
  /// </summary>
  Yes = True,
  No = False,
}
