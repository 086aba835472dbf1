namespace Meldanix.Workflow {
  /// <summary>
  /// Types of objects written to the workflow log.
  /// </summary>
  public enum ObjectType : long {
    /// <summary>
    /// The values are not contiguous. 38 and 41 to 47 are not defined here, so do not reuse them
    /// when adding a log object type.
    /// </summary>
    CustomLogEntryAction = 31,
    LogExecutionAction = 32,
    LogExecutionTaskList = 33,
    LogExecutionRule = 34,
    TimerStarted = 35,
    TimerFinished = 36,
    QueueInboxDocumentFilter = 37,
    QueueHighWatermark = 39,
    QueueLowWatermark = 40,
    MRMChartCodingQueueLog = 48,
    WorkitemOwnership = 49,
    LogExecutionWFEvent = 50,
    WorkitemLoadBalancing = 51,
    SchedulerTimerStarted = 52,
    SchedulerTimerFinished = 53,
    QueueInboxWorkviewFilter = 54,
    QueueInboxDefaultWorkviewFilter = 55,
    LogExecutionApiTask = 56,
    Action = 57,
    AdhocTask = 58,
    CustomEntry = 59,
    Event = 60,
    FinishedTimer = 61,
    LoadBalanceContent = 62,
    OwnershipChange = 63,
    Rule = 64,
    RunAction = 65,
    RunRuleset = 66,
    SentHighWatermarkMessage = 67,
    SentLowWatermarkMessage = 68,
    StartTasklist = 69,
    StartedTimer = 70,
    TaskList = 71,
    UserUnity = 72,
    WFApiTask = 73,
    WorkflowEvent = 74,
    // The password prompt the task list executor logs; no caller or data gives its number.
    PromptPassword = 75,
    // The workflow core's names for the log types above (definitions of actions, rules, task
    // lists and events, scheduler and queue timers, watermarks, load balancing, MRM queues);
    // the rest are types of their own that no caller or data gives a number for.
    ActionDefinition = Action,
    RuleDefinition = Rule,
    TaskListDefinition = TaskList,
    EventDefinition = Event,
    TimerQueueStart = TimerStarted,
    TimerQueueEnd = TimerFinished,
    JobSchedulerTimerStarted = SchedulerTimerStarted,
    JobSchedulerTimerStopped = SchedulerTimerFinished,
    QueueWatermarkLimit = QueueLowWatermark,
    QueueHighWatermarkLimit = QueueHighWatermark,
    LoadBalancingLogEntry = WorkitemLoadBalancing,
    MRMQueue = MRMChartCodingQueueLog,
    Document = 76,
    ActionOrRuleLWP = 77,
    Operation = 78,
    QueueAssignment = 79,
    UnityFilter = 80,
    LegacyFilter = 81,
    LifeCycle = 82,
    // The keyword task utilities' entry for a task that could not run on a locked work item; no
    // caller or data gives its number.
    Item = 83,
  }
}
