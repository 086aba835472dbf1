namespace Meldanix.Workflow.Tasks
{
  /// <summary>
  /// None is 0 and the rest count up from 1. Keep this order, since the values may be stored as
  /// numbers.
  /// </summary>
  public enum BreakProcessingType : long
  {
    None,
    BreakCurrentTaskList,
    BreakAllProcessingCurrentDocument,
    BreakAllProcessingTopLevelDocument,
    BreakTimerExecution,
    BreakAll,
    BreakDocument,
    BreakParent,
    BreakTimer,
    CurrentTaskList = BreakCurrentTaskList,
    // Names the configuration reports use for the same kinds of break.
    DoNotBreak = None,
    CurrentDocument = BreakAllProcessingCurrentDocument,
    BreakCurrentWorkflow = BreakAllProcessingCurrentDocument,
    BreakWorkItemProcess = BreakAllProcessingCurrentDocument,
    BreakConfigurationProcess = BreakCurrentTaskList,
    LinkedDocument = BreakAllProcessingTopLevelDocument,
    BreakAllProcesses = BreakAllProcessingTopLevelDocument,
    BreakAllProcessesForTopLevelWorkItem = BreakAllProcessingTopLevelDocument,
    TimerExecution = BreakTimerExecution,
    // The remove-from-life-cycle tasks' names: stop all processing, or skip the tasks left for
    // this document.
    BreakProcessing = BreakAll,
    SkipSubsequentTasks = BreakAllProcessingCurrentDocument,
  }
}
