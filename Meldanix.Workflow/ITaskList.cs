using Meldanix.Data;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to <see cref="TaskList"/> which represents a WorkFLO Task List object.
  /// </summary>
  /// <remarks>
  /// A ITask List is a container for holding a list of <see cref="TaskList"/>.
  /// It is attached to a queue, a transition, rules or other task lists.
  /// In addition, certain predefined task lists serve as handlers for system workflow events and predetermined timers.
  /// </remarks>
  /// <seealso cref="IQueue"/>
  /// <seealso cref="ILifeCycle"/>
  /// <seealso cref="ITransition"/>
  /// <seealso cref="WorkflowEvent"/>
  public interface ITaskList : ITask, INameLocalized {
    /// <summary>
    /// The type of work item this task list applies to.
    /// </summary>
    WorkItemType WorkItemType { get; }
    /// <summary>
    /// Whether the task list is a system task or not.
    /// </summary>
    bool IsSystemTask { get; }
    /// <summary>
    /// Whether the task list is a Unity system task or not.
    /// </summary>
    bool IsUnitySystemTask { get; }
    /// <summary>
    /// Whether the task list is available as an action in the Outlook Integration add-in.
    /// </summary>
    bool IsAvailableInOutlook { get; }
    /// <summary>
    /// Whether the task list is available as an action in the Mobile Client.
    /// </summary>
    bool IsMobileTask { get; }
    /// <summary>
    /// Information displayed as a tooltip.
    /// </summary>
    string HelpText { get; }
    /// <summary>
    /// Name shown for the task list where it is offered as a task. HelpText holds the separate
    /// tooltip.
    /// </summary>
    string TaskDisplayName { get; }
    /// <summary>
    /// The ID of the formatted text image used in the Unity client if its WorkItemType is Parent Document.
    /// </summary>
    long LargeImageID { get; }
    /// <summary>
    /// The ID of the formatted text image used in the Unity client if its WorkItemType is not Parent Document.
    /// </summary>
    long SmallImageID { get; }
    /// <summary>
    /// Whether this task list is visible in filter definitions.
    /// </summary>
    bool IsFilterable { get; }
    /// <summary>
    /// The list of tasks in this task list.
    /// </summary>
    IReadOnlyList<ITask> Tasks { get; }
    /// <summary>
    /// Whether the task list is associated with a workflow event.
    /// </summary>
    bool IsEventTask { get; }
    /// <summary>
    /// ID of the owning lifecycle, or 0 if this task list does not belong to a lifecycle.<br/>
    /// If the task list is not in a lifecycle, the ID is 0.
    /// </summary>
    long LifeCycleID { get; }
    /// <summary>
    /// Whether the item is assigned to the current user when the task list is performed by that user.<br/>
    /// If this is True, the user performing the task list will take ownership of this item.
    /// </summary>
    bool TakesOwnership { get; }
    /// <summary>
    /// Whether this task list or rule can be executed from the OnBase client and related items tasks.
    /// </summary>
    bool AllowExecutionFromRelatedItems { get; }
    /// <summary>
    /// The rules within the task list (if it is a filter task list).
    /// </summary>
    ICoreObjectList<IRule> FilterRules { get; }
    /// <summary>
    /// Whether this task list is a password task list.
    /// </summary>
    bool IsPasswordTaskList { get; }
    /// <summary>
    /// Whether this task list is a password document.
    /// </summary>
    bool IsPasswordDocument { get; }
    /// <summary>
    /// The additional task list that needs to perform if this task list fails to process, in addition to OnFail.
    /// </summary>
    ITaskList OnAbortTaskList { get; }
    /// <summary>
    /// Whether to break into debugger when this task list is executed.
    /// </summary>
    bool Breakpoint { get; }
    /// <summary>
    /// Whether to continue on lifecycle transition (rather than return to processor).
    /// </summary>
    bool ContinueAfterTransition { get; }
    /// <summary>
    /// Whether this task list supports breaking on success.
    /// </summary>
    bool BreakOnSuccess { get; }
    /// <summary>
    /// Whether this task list supports breaking on failure.
    /// </summary>
    bool BreakOnFailure { get; }
    /// <summary>
    /// The flags to describe the task list properties such as
    /// TakeOwnership, ContinueAfterTransition and etc.
    /// </summary>
    long Flags { get; }
    /// <summary>
    /// A keyboard shortcut for this task list.<br/>
    /// This shortcut may appear in places where this task list is presented to the user.<br/>
    /// It is the caller's responsibility to make sure the shortcut is unique within the given system.<br/>
    /// The caller should also validate the shortcut against the regular expression defined in the system type definition.
    /// </summary>
    string TaskShortcut { get; }
    /// <summary>
    /// Whether this task list is set as an API task.
    /// This task list will be used by the API task to execute logic based on the input document or None.
    /// </summary>
    bool IsApiTaskOnFoundTaskList { get; }
    /// <summary>
    /// Whether this task list is set as an API task for not found items.
    /// This task list will be used by the API task if an input document is not found.
    /// </summary>
    bool IsApiTaskOnNotFoundTaskList { get; }
    /// <summary>
    /// Logs the task x item id and the task execution
    /// </summary>
    void LogTaskListExecution(ISession session, IWorkItem item, long queueIDToLog);
    /// <summary>
    /// Execute this task list.
    /// </summary>
    /// <param name="session">The session to execute task list with.</param>
    /// <param name="queue">The queue that the item is in.</param>
    /// <param name="item">The item to execute the task list with.</param>
    /// <seealso cref="ISession"/>
    /// <seealso cref="IQueue"/>
    /// <seealso cref="IWorkItem"/>
    void Execute(ISession session, IQueue queue, IWorkItem item);

    /// <summary>
    /// Execute this task list.
    /// </summary>
    /// <param name="session">The session to execute task list with.</param>
    /// <param name="queue">The queue that the item is in.</param>
    /// <param name="items">The items to execute the task list with.</param>
    /// <seealso cref="ISession"/>
    /// <seealso cref="IQueue"/>
    /// <seealso cref="IWorkItem"/>
    void Execute(ISession session, IQueue queue, IEnumerable<IWorkItem> items);

    /// <summary>
    /// Execute this task list.<br/>
    /// 1. In a lifecycle or interactive action, returns the suspended task if the task list action is execute later.<br/>
    /// 2. If timer or in lifecycle, returns the suspended task if a task is user-interaction required.
    /// </summary>
    /// <param name="session">The session to execute task list with.</param>
    /// <param name="queue">The queue that the item is in.</param>
    /// <param name="item">The item to execute the task list with.</param>
    /// <param name="allowedSuspendedTaskTypes">The specified suspended task types this api returns.</param>
    /// <seealso cref="ISession"/>
    /// <seealso cref="IQueue"/>
    /// <seealso cref="IWorkItem"/>
    /// <returns>The suspended task if task list need to be re-executed, otherwise null.</returns>
    ISuspendedTask Execute(ISession session, IQueue queue, IWorkItem item, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);
    /// <summary>
    /// Execute this task list.<br/>
    /// 1. In a lifecycle or interactive action, returns the suspended task if the task list action is execute later.<br/>
    /// 2. If timer or in lifecycle, returns the suspended task if a task is user-interaction required.
    /// </summary>
    /// <param name="session">The session to execute task list with.</param>
    /// <param name="queue">The queue that the item is in.</param>
    /// <param name="items">The items to execute the task list with.</param>
    /// <param name="allowedSuspendedTaskTypes">The specified suspended task types this api returns.</param>
    /// <seealso cref="ISession"/>
    /// <seealso cref="IQueue"/>
    /// <seealso cref="IWorkItem"/>
    /// <returns>The suspended task if task list need to be re-executed, otherwise null.</returns>
    ISuspendedTask Execute(ISession session, IQueue queue, IEnumerable<IWorkItem> items, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);
  }
}
