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
  /// The user ended the task list: the workflow stops processing this item and the related items
  /// still to come.
  /// </summary>
  Break = 5,
  /// <summary>
  /// The user closed a form and dropped its changes.
  /// </summary>
  Discarded = 6,
  /// <summary>
  /// The answers of a question box: Yes is True, No is False.
  /// </summary>
  Yes = True,
  No = False,
  /// <summary>
  /// Other spellings the task types use: the user went ahead (submitted, accepted, completed)...
  /// </summary>
  Completed = True,
  Complete = True,
  Success = True,
  Succeeded = True,
  OK = True,
  Accepted = True,
  Continue = True,
  ContinueTask = True,
  Release = True,
  /// <summary>
  /// ...the task failed on the client...
  /// </summary>
  Failed = False,
  /// <summary>
  /// ...the user cancelled it...
  /// </summary>
  Cancelled = Cancel,
  Abort = Cancel,
  AbortTask = Cancel,
  /// <summary>
  /// ...or the user ended the whole sequence.
  /// </summary>
  BreakAllDocuments = Break,
  CancelSequence = Break,
  EndTask = Break,
}
