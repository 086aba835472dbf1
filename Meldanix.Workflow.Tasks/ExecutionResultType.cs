namespace Meldanix.Workflow.Tasks
{
  /// <summary>
  /// Represents the variety of results possible from executing a task or task list.
  /// </summary>
  public enum ExecutionResultType
  {
    /// <summary>
    /// No result applicable. Used primarily for initialization/internal purposes.
    /// </summary>
    None,
    /// <summary>
    /// True because it succeeded.
    /// </summary>
    True,
    /// <summary>
    /// False because it failed.
    /// </summary>
    False,
    /// <summary>
    /// A task that requires some sort of interaction with the user was suspended and needs to be resumed to complete execution.
    /// </summary>
    SuspendedTask,
    /// <summary>
    /// Stop execution of all task lists in the collection this task list was executed as a part of. (This will break out of this item, and process the next item in the list of work items)
    /// </summary>
    BreakAll,
    /// <summary>
    /// Stop execution of all current task list.  (This will break out of this item and process the next item in the list of work items)
    /// </summary>
    BreakCurrent,
    /// <summary>
    /// Stop execution of the current timer. (This will break out of this item and process the next item in the list of work items)
    /// </summary>
    BreakTimer,
    /// <summary>
    /// This breaks ExecuteTasks recursion and cause the appropriate task list to continue, probably part of if-then-else processing. This polymorphs with BreakAllProcessingCurrentDocument.
    /// </summary>
    BreakParent,
    /// <summary>
    /// This breaks ExecuteTasks recursion and cause the appropriate task list to continue, probably part of if-then-else processing. This polymorphs with BreakAllProcessingTopLevelDocument.
    /// </summary>
    BreakParentFinal,
    /// <summary>
    /// Stop execution of all work items on this document or for the original work item passed into the task list that is currently executing.. (This will stop everything)
    /// </summary>
    BreakAllForAllDocuments,
    /// <summary>
    /// Stop execution of all work items for the current document, so the next document in the queue will be executed.
    /// </summary>
    BreakCurrentDocument,
    /// <summary>
    /// Execute the child task list of the task that returned this exit state. The execution will happen with originalWorkItem and variables passed in to the task list
    /// that made the task list call that returned this.
    /// </summary>
    ExecuteChildTaskListWithDocuments,
    /// <summary>
    /// Execute the child task list of the task that returned this exit state. The execution will happen with no documents or variables being passed in.
    /// </summary>
    ExecuteChildTaskList,
    /// <summary>
    /// Workitem Transitioned.
    /// </summary>
    DocumentTransitioned,
    /// <summary>
    /// Workitem Deleted.
    /// </summary>
    DocumentDeleted,
    /// <summary>
    /// No task list found with an on event of some specifc type.
    /// </summary>
    NoTaskListForEvent,
    /// <summary>
    /// There was an error performing an event.
    /// </summary>
    EventError,
    /// <summary>
    /// One or more child documents were created.
    /// </summary>
    AssociateChildWorkItems,
    /// <summary>
    /// The task was disabled.
    /// </summary>
    TaskIsDisabled,
    Advance,
    AdvanceAndCompleteActivity,
    AdvanceAndSetDueDateRelativeToLifeCycleItemDate,
    ApplyChildMetadata,
    ApplyParentMetadata,
    Canceled,
    CompleteActivity,
    CreateChildWorkItemAndContinue,
    EndList,
    Error,
    ExecuteScript,
    Failed,
    InProgress,
    ItemDeleted,
    OnTrueTaskListOnRelatedDocuments,
    Passed,
    ServiceBroker,
    SuspendExecution,
    Warning,
    Abort,
    Break,
    BreakAllDocuments,
    Exception,
    MoveAndCreateFromPhase,
    MoveAndDeleteFromPhase,
    MoveAndForkFromPhase,
    MoveAndForkFromPhaseWithoutJoiningExistingFork,
    RelatedItems,
    ReturnList,
    SuspendProcessing,
    /// <summary>
    /// The task executor's names for the ends of a task list; values of their own.
    /// </summary>
    abortTaskList,
    abortTaskListAll,
    breakLoop,
    breakLoopAll,
    processError,
    skip,
    /// <summary>
    /// The name some tasks use for <see cref="SuspendedTask"/>.
    /// </summary>
    SuspendTask = SuspendedTask,
    /// <summary>
    /// The names the task executor reads for results the task list executor returns under the
    /// names they stand for: a suspended task and the two document breaks.
    /// </summary>
    suspended = SuspendedTask,
    ExecutionPaused = SuspendedTask,
    Suspended = SuspendedTask,
    Suspend = SuspendedTask,
    breakAllForAllDocuments = BreakAllForAllDocuments,
    breakCurrentDocument = BreakCurrentDocument,
  }
}
