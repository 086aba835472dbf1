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
  /// <summary>
  /// No task has run yet, a task is still running, or it is waiting for input to complete.
  /// </summary>
  None,
  Running,
  Incomplete,
  /// <summary>
  /// The task ended with an exception.
  /// </summary>
  Exception,
  /// <summary>
  /// The names under which callers set a finished task's result.
  /// </summary>
  Success = True,
  Succeeded = True,
  Successful = True,
  OK = True,
  Completed = True,
  COMPLETED = True,
  Executed = True,
  Failed = False,
  Fail = False,
  Error = False,
  FailedToExecute = False,
  Failure = False,
  ERROR = False,
  NotExecuted = False,
  Unsuccessful = False,
  Fatal = False,
  ExecutionFailed = False,
  Faulted = False,
  TaskApplicationFailed = False,
  UnhandledException = False,
  ExecutionCompleted = True,
  Yes = True,
  SuccessContinue = True,
  Normal = True,
  Complete = True,
  Ok = True,
  ExecutionSuccess = True,
  NoError = True,
  Errored = False,
  /// <summary>
  /// Outcomes that are neither a success nor a failure; no caller or data gives their numbers.
  /// </summary>
  Warning = 5,
  Suspended = 6,
  OnCondition = 7,
  NoProcessing = 8,

  // Names the callers use; no caller or data shows their numbers, so they take unused ones.
  Abort = 9,
  Invalid = 12,
  StoppedBySystemClient = 13,
  // The workflow tasks' names of an execution that threw.
  ExceptionOccurred = Exception,
  InternalTaskExecutionFailure = Exception,
}
