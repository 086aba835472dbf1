/*
 * Runs one or more top-level task lists against each work item in a list, one item at a time.
 * Execute and Resume both go through HandleExecuteOrResume, then ExecuteWorkItemItemList, then
 * ExecuteTaskListsOnWorkItem, then ExecuteTaskStateStack. ExecuteWorkItemItemList walks the items
 * and keeps the batch counters and progress. ExecuteTaskListsOnWorkItem checks the lock, queue
 * membership and ownership, then starts each top-level list. ExecuteTaskStateStack pops
 * TaskExecutorState entries and hands each to TaskListExecutor. The head of _workItemList,
 * _taskStateStack, _currentState and the shared _executionArgs form the state that the action,
 * rule and task-list executors share with this class. A suspended result leaves the item, its lock
 * and the stack in place so Resume can continue; any other result unlocks, checks documents back
 * in and clears an owned scoped property bag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.TaskExecution;

internal partial class TaskExecutor : IDisposable, Meldanix.Workflow.TaskExecution.ITaskExecutor
{
    /// <summary>
    /// Resolved from the service provider in the constructor and kept for the executor's lifetime,
    /// like the three services below.
    /// </summary>
    private readonly Meldanix.Workflow.Providers.ILifeCycleProvider _lifeCycleProvider;

    private readonly Meldanix.Workflow.PropertyBags.IPropertyBagProvider _bagProvider;

    private readonly Meldanix.Workflow.Providers.ITaskListProvider _taskListProvider;

    private readonly Meldanix.Workflow.Services.IWorkItemMetaService _workItemMetaService;

    /// <summary>
    /// Set only by the API-task constructor; it stays null for every other way of creating an
    /// executor.
    /// </summary>
    private readonly IApiTask? _apiTask;

    /// <summary>
    /// The first work item passed to the API-task constructor, kept only when that task list has
    /// IsApiTaskOnNotFoundTaskList set.
    /// </summary>
    private readonly IWorkItem? _apiTaskCreatedWorkItem;

    private readonly Meldanix.ISession _session;

    private readonly IQueue? _queue;

    /// <summary>
    /// Private copy of the items to process. Index 0 is always the item being worked on: locking
    /// and unlocking act on it, and it is removed only once it has finished without suspending or
    /// breaking the loop.
    /// </summary>
    private readonly List<IWorkItem> _workItemList;

    /// <summary>
    /// Every top-level task list in the order given. Each work item runs them from a fresh copy
    /// held in _remainingTopLevelTaskLists.
    /// </summary>
    private readonly Meldanix.Common.Core.CoreObjectList<ITaskList> _topLevelTaskLists;

    /// <summary>
    /// Working copy of the top-level lists for the current item; the head is the list now running.
    /// It is left as it is on suspension so that Resume can drop that head and go on with the rest.
    /// It stays unset until the first item starts its lists.
    /// </summary>
    private List<ITaskList> _remainingTopLevelTaskLists;

    private IWorkItem? _currentItem;

    /// <summary>
    /// Starts as the first list given to the constructor. ExecuteTopLevelTaskListOnCurrentDocument
    /// replaces it with each top-level list as that list starts, and the system-task check reads
    /// it.
    /// </summary>
    private ITaskList? _initialTaskList;

    /// <summary>
    /// The state most recently popped by ExecuteTaskStateStack. CurrentTaskList and the abort
    /// handling read it.
    /// </summary>
    private TaskExecutorState? _currentState;

    private Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask? _resumeTask;

    /// <summary>
    /// JSON saved under the SuspendedTaskState property of the task being resumed, or null when
    /// that task has none.
    /// </summary>
    private string? _resumeTaskStateAsJson;

    private readonly IWorkflowProperties _workflowProperties;

    /// <summary>
    /// Set only after HandleAbort has finished its work. HandleExecuteOrResume refuses to run while
    /// it is true, and ExecuteWorkItemItemList clears it after each item unless the result was
    /// BreakAllForAllDocuments.
    /// </summary>
    private bool _aborted;

    private readonly bool _setBatchDocumentsRemaining;

    private readonly bool _executeOnItemsInQueue;

    /// <summary>
    /// Non-null only when this executor created the bag or the settings said it owns the caller's
    /// bag. HandleScopedPropertyBagCleanUp clears only this one.
    /// </summary>
    private readonly Meldanix.Workflow.PropertyBags.IScopedPropertyBag? _taskExecutorOwnedScopedPropertyBag;

    /// <summary>
    /// The bag given to every task through the execution args: either the owned bag above or the
    /// caller's bag.
    /// </summary>
    private readonly Meldanix.Workflow.PropertyBags.IScopedPropertyBag _scopedPropertyBag;

    private bool _itemTransitioned;

    private bool _itemDeleted;

    /// <summary>
    /// Output of WorkflowUtils.TryLockWorkItem. UnlockCurrentWorkItem unlocks only when it is true,
    /// so the executor does not release a lock that its own lock call did not ask it to release.
    /// </summary>
    private bool _unlockItemAfter;

    private readonly Meldanix.Workflow.Tasks.TaskExecutorSettings _taskExecutorSettings;

    private Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask? _currentSuspendedTask;

    private readonly TaskListExecutor _taskListExecutor;

    private readonly ActionExecutor _actionExecutor;

    private readonly RuleExecutor _ruleExecutor;

    private readonly TaskExecutionArgs _executionArgs;

    /// <summary>
    /// From IgnoreWorkflowLock. When true, an item that cannot be locked is still processed,
    /// without a lock, instead of being skipped.
    /// </summary>
    private bool _isContinueWhenWorkItemLocked;

    /// <summary>
    /// Counts the items that finished and were removed from the list. It is reported against
    /// _totalItemCount.
    /// </summary>
    private long _processedItemCount;

    private long _totalItemCount;

    private readonly IProgress<Meldanix.Workflow.Tasks.TaskExecutorProgressInfo>? _progress;

    /// <summary>
    /// Created on the first progress report and used to limit the reports that follow.
    /// </summary>
    private Stopwatch? _lastProgressUpdate;

    /// <summary>
    /// Minimum gap in milliseconds between two progress reports after the first one.
    /// </summary>
    private const long UpdateProgressIntervalMS = 1000L;

    /// <summary>
    /// Checked at the start of every item, so a cancelled token stops the run before the next item
    /// starts.
    /// </summary>
    private System.Threading.CancellationToken _cancellationToken;

    private bool _isDisposed;

    /// <summary>
    /// States still to run; the top is run next. PushNewTaskList adds to it, and
    /// ExecuteTaskStateStack pops states and sometimes pushes them back.
    /// </summary>
    private readonly Stack<TaskExecutorState> _taskStateStack = new Stack<TaskExecutorState>();

    /// <summary>
    /// Each entry pairs a skipped item with the ID of the user reported as holding its lock.
    /// </summary>
    private readonly List<Tuple<WorkItemID, long>> _failedLockWorkItem2UserIdList = new List<Tuple<WorkItemID, long>>();

    private readonly List<WorkItemID> _notInQueueWorkItemList = new List<WorkItemID>();

    private readonly List<WorkItemID> _failedOwnWorkItemList = new List<WorkItemID>();

    /// <summary>
    /// Set to false when an item runs without its lock because IgnoreWorkflowLock is on. Every
    /// unlock in ExecuteTaskListsOnWorkItem checks it first.
    /// </summary>
    private bool _isLockedByCurrentUser = true;

    /// <summary>
    /// Documents registered through the execution args. AutoCheckInDocuments checks them in after
    /// each item that did not suspend, and again on abort.
    /// </summary>
    private HashSet<WorkItemID> _autoCheckInDocumentList = new HashSet<WorkItemID>();

    /// <summary>
    /// A new GUID for each executor. It is stamped onto every suspended task this executor returns.
    /// </summary>
    public Guid ID { get; } = Guid.NewGuid();

    /// <summary>
    /// Reads all services and settings, chooses the scoped property bag and builds the single
    /// TaskExecutionArgs instance that the action, rule and task-list executors share. A null
    /// settings object is not accepted here, although the static Execute helpers pass one through
    /// unchecked.
    /// </summary>
    public TaskExecutor(Meldanix.ISession session, IQueue? queue, IEnumerable<IWorkItem> workItems, IEnumerable<ITaskList> taskLists, Meldanix.Workflow.Tasks.TaskExecutorSettings settings, IProgress<Meldanix.Workflow.Tasks.TaskExecutorProgressInfo>? progress = null)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workItems, "workItems");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskLists, "taskLists");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(settings, "settings");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(progress);
        _session = session;
        _queue = queue;
        // Only the first list seeds _initialTaskList, so the system-task check in
        // ExecuteWorkItemItemList starts out looking at the first top-level list.
        _initialTaskList = taskLists.FirstOrDefault();
        _taskExecutorSettings = settings;
        _progress = progress;
        _workflowProperties = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Internal.ISessionCache>().GetWorkflowProperties(session);
        _lifeCycleProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ILifeCycleProvider>();
        _bagProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>();
        _taskListProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ITaskListProvider>();
        _workItemMetaService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkItemMetaService>();
        // With no bag supplied, the executor creates one and owns it, so the bag is cleared when a
        // run ends without suspending.
        if (settings.ScopedPropertyBag == null || settings.ScopedPropertyBag == null)
        {
            _taskExecutorOwnedScopedPropertyBag = _bagProvider.CreateScopedPropertyBag(_session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage);
            _scopedPropertyBag = _taskExecutorOwnedScopedPropertyBag;
        }
        else
        {
            // A bag supplied by the caller is cleared by this executor only when the settings say
            // the executor owns it; otherwise the caller's values survive the run.
            if (settings.TaskExecutorOwnsScopedUserProperties)
            {
                _taskExecutorOwnedScopedPropertyBag = settings.ScopedPropertyBag;
            }

            _scopedPropertyBag = settings.ScopedPropertyBag;
        }

        _setBatchDocumentsRemaining = settings.UpdateBatchItemsRemaining;
        _executeOnItemsInQueue = settings.ExecuteOnItemsInQueue;
        _isContinueWhenWorkItemLocked = settings.IgnoreWorkflowLock;
        Meldanix.Workflow.Internal.ISessionCache requiredService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Internal.ISessionCache>();
        // IsFirstItem starts as true unless OverrideIsFirstItem is set, and a missing
        // BatchItemsRemaining becomes 0. The delegate writes every change of LastExecutionStatus
        // back to the session cache.
        _executionArgs = new TaskExecutionArgs(_session, _queue, _bagProvider, _bagProvider.GetSessionPropertyBag(_session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage), _scopedPropertyBag, Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session), requiredService.GetLastExecutionStatus(_session), delegate(Meldanix.Workflow.Tasks.LastExecutionStatus o)
        {
            requiredService.SetLastExecutionStatus(session, o);
        }, _workflowProperties.Platform, _taskExecutorSettings.AllowedSuspendedTaskTypes, _taskExecutorSettings.BatchItemsRemaining ?? 0, _taskExecutorSettings.OverrideIsFirstItem ? _taskExecutorSettings.IsFirstItem : true, _taskExecutorSettings.FromWorkFolder, _taskExecutorSettings.AssociatedPrimaryDocID, this);
        // The three executors are given this instance so they can reach the shared state and push
        // nested task lists.
        _actionExecutor = new ActionExecutor(this);
        _ruleExecutor = new RuleExecutor(this);
        _taskListExecutor = new TaskListExecutor(this);
        // Copied because the copy is emptied from the front as items finish; the caller's sequence
        // is left unchanged.
        _workItemList = new List<IWorkItem>(workItems);
        _totalItemCount = _workItemList.Count;
        _topLevelTaskLists = new Meldanix.Common.Core.CoreObjectList<ITaskList>(taskLists);
    }

    /// <summary>
    /// For API tasks: no queue and a single task list. The base constructor runs first, so its
    /// guards and setup have already run before the extra checks below.
    /// </summary>
    public TaskExecutor(Meldanix.ISession session, IEnumerable<IWorkItem> workItems, IApiTask apiTask, ITaskList taskList, Meldanix.Workflow.Tasks.TaskExecutorSettings settings, IProgress<Meldanix.Workflow.Tasks.TaskExecutorProgressInfo>? progress)
        : this(session, null, workItems, taskList.AsEnumerable(), settings, progress)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workItems, "workItems");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(apiTask, "apiTask");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskList, "taskList");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(settings, "settings");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(progress);
        _apiTask = apiTask;
        // Only task lists flagged as API tasks for a not-found case keep the first given item as
        // the item that the API task created.
        if (taskList.IsApiTaskOnNotFoundTaskList)
        {
            _apiTaskCreatedWorkItem = workItems.FirstOrDefault();
        }
    }

    public long ProcessedItemCount
    {
        get { return _processedItemCount; }
    }

    public long TotalItemCount
    {
        get { return _totalItemCount; }
    }

    /// <value>
    /// Returns all WorkItems that were skipped due to being locked by some other user.
    /// </value>
    public IEnumerable<WorkItemID> LockedWorkItems
    {
        get
        {
            // Only the item IDs; the user IDs stay available through WorkItemsLockedByOtherUsers.
            return _failedLockWorkItem2UserIdList.Select((Tuple<WorkItemID, long> o) => o.Item1);
        }
    }

    public IEnumerable<WorkItemID> NotInQueueWorkItems => _notInQueueWorkItemList;

    public IEnumerable<WorkItemID> NotOwnedByUserWorkItems => _failedOwnWorkItemList;

    public Meldanix.Workflow.Tasks.ISuspendedTask? CurrentSuspendedTask
    {
        get
        {
            return _currentSuspendedTask;
        }
        // Disposes the task currently held before storing the new one, so setting a task ends the
        // life of the one it replaces.
        private set
        {
            if (_currentSuspendedTask != null)
            {
                _currentSuspendedTask.Dispose();
            }

            _currentSuspendedTask = (Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask?)value;
        }
    }

    public bool DocumentTransitioned
    {
        get
        {
            return _itemTransitioned;
        }
        internal set
        {
            _itemTransitioned = value;
        }
    }

    public bool DocumentDeleted
    {
        get
        {
            return _itemDeleted;
        }
        internal set
        {
            _itemDeleted = value;
        }
    }

    public IWorkItem? CurrentWorkItem
    {
        get
        {
            return _currentItem;
        }
        // Keeps the execution args pointing at the same item, so actions and rules always see the
        // item this executor is working on.
        internal set
        {
            _currentItem = value;
            _executionArgs.SetWorkItem(value);
        }
    }

    /// <summary>
    /// The head of the remaining item list, which is also the item being processed; null once every
    /// item has been removed.
    /// </summary>
    public IWorkItem? CurrentPrimaryItem
    {
        get
        {
            if (_workItemList.HasItems())
            {
                return _workItemList[0];
            }

            return null;
        }
    }

    public long BatchItemsRemaining => _executionArgs.BatchItemsRemaining;

    /// <summary>
    /// The head of the per-item list of remaining top-level lists, that is, the top-level list now
    /// running.
    /// </summary>
    public ITaskList CurrentTopLevelTaskList => _remainingTopLevelTaskLists[0];

    public IReadOnlyList<WorkItemID> WorkItemsNotInQueue => _notInQueueWorkItemList;

    public IEnumerable<Tuple<WorkItemID, long>> WorkItemsLockedByOtherUsers => _failedLockWorkItem2UserIdList;

    public IReadOnlyList<WorkItemID> WorkItemsOwnedByOtherUsers => _failedOwnWorkItemList;

    public Meldanix.ISession Session => _session;

    internal TaskExecutorState? CurrentState => _currentState;

    internal Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask? ResumeTask
    {
        get
        {
            return _resumeTask;
        }
        set
        {
            _resumeTask = value;
        }
    }

    internal string? ResumeTaskState
    {
        get
        {
            return _resumeTaskStateAsJson;
        }
        set
        {
            _resumeTaskStateAsJson = value;
        }
    }

    internal IWorkflowProperties WorkflowProperties => _workflowProperties;

    internal Stack<TaskExecutorState> TaskStateStack => _taskStateStack;

    internal ITaskList? InitialTaskList => _initialTaskList;

    internal ActionExecutor ActionExecutor => _actionExecutor;

    internal RuleExecutor RuleExecutor => _ruleExecutor;

    public IQueue? Queue => _queue;

    /// <summary>
    /// The task list of the state most recently popped from the stack.
    /// </summary>
    private ITaskList CurrentTaskList => _currentState.TaskList;

    /// <summary>
    /// An explicit setting wins; when it is null, the workflow property decides.
    /// StepBreakpointsEnabled below follows the same rule.
    /// </summary>
    public bool BreakpointsEnabled => _taskExecutorSettings.EnableBreakpoints ?? _workflowProperties.AllowBreakpoints;

    public bool StepBreakpointsEnabled => _taskExecutorSettings.EnableStepbreakpoints ?? _workflowProperties.StepBreakpoints;

    public IApiTask? ApiTask => _apiTask;

    public IWorkItem? ApiTaskCreatedWorkItem => _apiTaskCreatedWorkItem;

    internal Meldanix.Workflow.Tasks.ITaskExecutionArgs GetExecutionArgs()
    {
        return _executionArgs;
    }

    /// <summary>
    /// Builds a standalone args object for filter rules. It has no owning executor, allows no
    /// suspended task types, has 0 batch items remaining (so IsLastItem is true), is marked as the
    /// first item, and uses the item's own ID as its associated primary item ID.
    /// </summary>
    internal static Meldanix.Workflow.Tasks.ITaskExecutionArgs CreateExecutionArgsForFilterRuleExecution(Meldanix.ISession session, IWorkItem item, IQueue queue, Meldanix.Workflow.PropertyBags.IPropertyBagProvider propertyBagProvider, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(queue, "queue");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(propertyBagProvider, "propertyBagProvider");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(scopedPropertyBag);
        Meldanix.Workflow.Internal.ISessionCache requiredService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Internal.ISessionCache>();
        Meldanix.Workflow.Services.IWorkflowService requiredService2 = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkflowService>();
        TaskExecutionArgs taskExecutionArgs = new TaskExecutionArgs(session, queue, propertyBagProvider, propertyBagProvider.GetSessionPropertyBag(session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage), scopedPropertyBag, Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session), requiredService.GetLastExecutionStatus(session), delegate(Meldanix.Workflow.Tasks.LastExecutionStatus o)
        {
            requiredService.SetLastExecutionStatus(session, o);
        }, requiredService2.GetWorkflowProperties(session).Platform, Enumerable.Empty<Meldanix.Workflow.Tasks.SuspendedTaskType>(), 0L, isFirstItem: true, fromWorkFolder: false, item.ID, null);
        taskExecutionArgs.SetWorkItem(item);
        return taskExecutionArgs;
    }

    /// <summary>
    /// Convenience wrapper for one item: it builds a new executor with no progress reporter, runs
    /// it, and copies the result's suspended task to the out parameter.
    /// </summary>
    internal static Meldanix.Workflow.Tasks.ExecutionResult Execute(Meldanix.ISession session, IQueue? queue, IWorkItem workItem, ITaskList taskList, Meldanix.Workflow.Tasks.TaskExecutorSettings? settings, out Meldanix.Workflow.Tasks.ISuspendedTask? suspendedTask)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workItem, "workItem");
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskList, "taskList");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(settings);
        Meldanix.Workflow.Core.TaskExecution.TaskExecutor taskExecutor = new Meldanix.Workflow.Core.TaskExecution.TaskExecutor(session, queue, workItem.AsEnumerable(), taskList.AsEnumerable(), settings, null);
        Meldanix.Workflow.Tasks.ExecutionResult result = taskExecutor.Execute();
        suspendedTask = result.SuspendedTask;
        return result;
    }

    /// <summary>
    /// Same as the single-item overload, but for a whole list; the null check on the list is left
    /// to the constructor.
    /// </summary>
    internal static Meldanix.Workflow.Tasks.ExecutionResult Execute(Meldanix.ISession session, IQueue? queue, IEnumerable<IWorkItem> workItemList, ITaskList taskList, Meldanix.Workflow.Tasks.TaskExecutorSettings? settings, out Meldanix.Workflow.Tasks.ISuspendedTask? suspendedTask)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
        Meldanix.Workflow.Shared.Guard.DoNotVerify(workItemList);
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskList, "taskList");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(settings);
        Meldanix.Workflow.Core.TaskExecution.TaskExecutor taskExecutor = new Meldanix.Workflow.Core.TaskExecution.TaskExecutor(session, queue, workItemList, taskList.AsEnumerable(), settings, null);
        Meldanix.Workflow.Tasks.ExecutionResult result = taskExecutor.Execute();
        suspendedTask = result.SuspendedTask;
        return result;
    }

    /// <summary>
    /// Execute.
    /// </summary>
    /// <exception cref="T:System.Exception">
    /// If the state of a suspended task cannot be serialized.
    /// </exception>
    /// <exception cref="T:Meldanix.Workflow.TaskExecution.TaskExecutionException">
    /// If the execution failed. An exception will be retained as the inner exception.
    /// </exception>
    public Meldanix.Workflow.Tasks.ExecutionResult Execute()
    {
        // Every run needs a workflow license for the data source. Resume does not repeat this
        // check.
        if (!Meldanix.Core.WorkflowServerUtils.IsWorkflowLicensed(_session.DataSourceName))
        {
            throw new Meldanix.Workflow.TaskExecution.TaskExecutionException(Meldanix.Localization.Strings.GetString("STR_RC_NO_WF_LICENSE_TASK_CANNOT_EXECUTE"));
        }

        Meldanix.Workflow.Tasks.ExecutionResult executionResult = HandleExecuteOrResume(null);
        // Stamps the suspended task with this executor's ID so it can be traced back to the run
        // that produced it.
        if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
        {
            executionResult.SuspendedTask.TaskExecutionID = ID;
        }

        // Bag cleanup runs only when the run did not suspend, because a later resume still needs
        // the scoped values.
        if (executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
        {
            HandleScopedPropertyBagCleanUp();
        }
        else if (executionResult.SuspendedTaskState != null)
        {
            string value;
            try
            {
                // The task's state object is stored as JSON under the SuspendedTaskState property;
                // HandleResumeSetup reads the same key back when the task is resumed. A state that
                // cannot be serialized fails the whole Execute.
                value = Newtonsoft.Json.JsonConvert.SerializeObject(executionResult.SuspendedTaskState, new Newtonsoft.Json.JsonSerializerSettings());
            }
            catch (Exception innerException)
            {
                throw new Exception("A suspended task was created that contains state which is not serializable", innerException);
            }

            ((Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask)(object)executionResult.SuspendedTask).Properties["SuspendedTaskState"] = value;
        }

        return executionResult;
    }

    /// <summary>
    /// Continues a suspended run through the same path as Execute, without the license check and
    /// without serializing new state. The finally block invalidates the security clearances of the
    /// task being resumed in every case: success, a new suspension or an exception.
    /// </summary>
    internal Meldanix.Workflow.Tasks.ExecutionResult Resume(Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask resumeTask)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(resumeTask, "resumeTask");
        try
        {
            Meldanix.Workflow.Tasks.ExecutionResult executionResult = HandleExecuteOrResume(resumeTask);
            if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
            {
                executionResult.SuspendedTask.TaskExecutionID = ID;
            }

            if (executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
            {
                HandleScopedPropertyBagCleanUp();
            }

            return executionResult;
        }
        finally
        {
            resumeTask.SecurityClearances.Action(delegate (Meldanix.Workflow.Internal.Security.IWorkflowSecurityClearanceBroker i)
            {
                i.Invalidate();
            });
        }
    }

    /// <summary>
    /// Clears only a bag this executor owns. A caller's bag that the settings did not give to the
    /// executor keeps its contents.
    /// </summary>
    private void HandleScopedPropertyBagCleanUp()
    {
        if (!(_taskExecutorOwnedScopedPropertyBag == null))
        {
            _taskExecutorOwnedScopedPropertyBag.Clear();
        }
    }

    /// <summary>
    /// Cleanup Action.
    /// Takes no parameters and does not return a string.
    /// </summary>
    public void Abort()
    {
        try
        {
            HandleAbort();
        }
        finally
        {
            ((Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask)(object)CurrentSuspendedTask)?.SecurityClearances.Action(delegate (Meldanix.Workflow.Internal.Security.IWorkflowSecurityClearanceBroker i)
            {
                i.Invalidate();
            });
            HandleScopedPropertyBagCleanUp();
        }
    }

    /// <summary>
    /// Adds debug data to a breakpoint task only on the Web platform and only for a workflow
    /// administrator. It stores the session and scoped bags as XML, and the item's persistent bag
    /// as well when lifeCycleId is above 0. The keyword read-only flag is set only for items that
    /// have keywords.
    /// </summary>
    internal void AddTaskDebugInformation(Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask suspendedTask, long lifeCycleId, IWorkItem workItem)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(lifeCycleId);
        Meldanix.Workflow.Shared.Guard.DoNotVerify(workItem);
        if (IsBreakPointDebugInformationSupported() && WorkflowUtils.IsWorkflowAdministratorUser(_session, ((Meldanix.Core.Session)_session).User))
        {
            suspendedTask.HasDebugInformation = true;
            if (workItem is IWorkItemWithKeywords workItemWithKeywords)
            {
                suspendedTask.AreKeywordsReadOnly = workItemWithKeywords.IsKeywordsReadOnly;
            }

            Meldanix.Workflow.PropertyBags.IPropertyBagProvider requiredService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>();
            Meldanix.Workflow.PropertyBags.IXmlPropertyBagTransform requiredService2 = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IXmlPropertyBagTransform>();
            Meldanix.Workflow.PropertyBags.IPropertyBag sessionPropertyBag = requiredService.GetSessionPropertyBag(_session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage);
            suspendedTask.SessionPropertyBagXml = sessionPropertyBag.Transform<string>(requiredService2);
            suspendedTask.ScopedPropertyBagXml = _scopedPropertyBag.Transform<string>(requiredService2);
            if (lifeCycleId > 0)
            {
                Meldanix.Workflow.PropertyBags.IPropertyBag workItemPersistentPropertyBag = requiredService.GetWorkItemPersistentPropertyBag(_session, lifeCycleId, workItem, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage);
                suspendedTask.PersistentPropertyBagXml = workItemPersistentPropertyBag.Transform<string>(requiredService2);
            }
        }
    }

    /// <summary>
    /// Writes back what was edited at a breakpoint. Keyword records go to a document or a folder
    /// and are stored; other item types are left untouched. Each non-blank bag-change string is
    /// deserialized and applied inside one batch update. The persistent bag is updated only when
    /// lifeCycleId is above 0.
    /// </summary>
    internal void SyncTaskDebugInformation(Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask resumeTask, long lifeCycleId, IWorkItem workItem)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(resumeTask, "resumeTask");
        Meldanix.Workflow.Shared.Guard.DoNotVerify(lifeCycleId);
        Meldanix.Workflow.Shared.Guard.DoNotVerify(workItem);
        if (resumeTask.KeywordRecords != null)
        {
            Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList = new Meldanix.Common.Core.Keywords.KeywordRecordList(resumeTask.KeywordRecords.Cast<Meldanix.Common.Core.Keywords.KeywordRecord>());
            if (CurrentWorkItem.WorkItemType == WorkItemType.document)
            {
                Meldanix.Core.Document document = (Meldanix.Core.Document)(object)CurrentWorkItem;
                ((Meldanix.Core.KeywordContainerCore<FenteLor.itemdata>)document).ApplyKeywordRecords(keywordRecordList);
                Meldanix.Core.StorageHandler.StoreKeywordsOnDocument((Meldanix.Core.Session)(object)_session, document, new Meldanix.Core.DocumentStorageProperties());
            }
            else if (CurrentWorkItem.WorkItemType == WorkItemType.folder)
            {
                Meldanix.Core.Folder folder = (Meldanix.Core.Folder)(object)CurrentWorkItem;
                ((Meldanix.Core.KeywordContainerCore<FenteLor.folder>)folder).ApplyKeywordRecords(keywordRecordList);
                folder.StoreKeywords();
            }
        }

        Meldanix.Workflow.PropertyBags.IPropertyBagProvider requiredService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>();
        Meldanix.Workflow.PropertyBags.IPropertyBagChangesSerialization requiredService2 = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagChangesSerialization>();
        if (!string.IsNullOrWhiteSpace(resumeTask.SessionPropertyBagChanges))
        {
            Meldanix.Workflow.PropertyBags.IPropertyBag sessionPropertyBag = requiredService.GetSessionPropertyBag(_session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage);
            using IDisposable disposable = sessionPropertyBag.BatchUpdate();
            sessionPropertyBag.ApplyChanges(requiredService2.Deserialize(resumeTask.SessionPropertyBagChanges));
        }

        if (!string.IsNullOrWhiteSpace(resumeTask.ScopedPropertyBagChanges))
        {
            Meldanix.Workflow.PropertyBags.IPropertyBag scopedPropertyBag = _scopedPropertyBag;
            using IDisposable disposable2 = scopedPropertyBag.BatchUpdate();
            scopedPropertyBag.ApplyChanges(requiredService2.Deserialize(resumeTask.ScopedPropertyBagChanges));
        }

        if (lifeCycleId > 0 && !string.IsNullOrWhiteSpace(resumeTask.PersistentPropertyBagChanges))
        {
            Meldanix.Workflow.PropertyBags.IPropertyBag workItemPersistentPropertyBag = requiredService.GetWorkItemPersistentPropertyBag(_session, lifeCycleId, workItem, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage);
            using IDisposable disposable3 = workItemPersistentPropertyBag.BatchUpdate();
            workItemPersistentPropertyBag.ApplyChanges(requiredService2.Deserialize(resumeTask.PersistentPropertyBagChanges));
        }
    }

    /// <summary>
    /// Runs the item list, optionally after loading resume state. Every exception, the locked-items
    /// one included, comes out wrapped in TaskExecutionException with the original as the inner
    /// exception.
    /// </summary>
    private Meldanix.Workflow.Tasks.ExecutionResult HandleExecuteOrResume(Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask? resumeTask)
    {
        Meldanix.Workflow.Shared.Guard.DoNotVerify(resumeTask);
        Meldanix.Workflow.Tasks.ExecutionResult executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
        try
        {
            // Once HandleAbort has finished, the executor cannot run again until
            // ExecuteWorkItemItemList clears the flag.
            if (_aborted)
            {
                throw new InvalidOperationException("Task list has been aborted");
            }

            if (resumeTask != null)
            {
                HandleResumeSetup(resumeTask);
            }

            executionResult = ExecuteWorkItemItemList(_workItemList, _setBatchDocumentsRemaining);
            // The locked-items exception is raised only for runs that did not suspend, when at
            // least one item was skipped as locked and the settings ask for it.
            if (executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended && _failedLockWorkItem2UserIdList.Count > 0 && _taskExecutorSettings.ThrowExceptionForLockedDocuments)
            {
                throw new Meldanix.Workflow.TaskExecution.TaskExecutionWorkItemsLockedException(Meldanix.Localization.Strings.GetString("STR_WF_HAS_LOCKEDITEMS_DURING_TASKEXEC"), _failedLockWorkItem2UserIdList);
            }
        }
        catch (Exception ex)
        {
            throw new Meldanix.Workflow.TaskExecution.TaskExecutionException("Task list execution failed: " + ex.Message, ex);
        }

        // Assigned for every result, so the previous suspended task is disposed even when this run
        // did not suspend. A suspended task also gets a back reference to this executor.
        CurrentSuspendedTask = executionResult.SuspendedTask;
        if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
        {
            ((Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask)(object)executionResult.SuspendedTask).TaskExecutor = this;
        }

        return executionResult;
    }

    /// <summary>
    /// Runs the nearest OnAbortTaskList: the current list's own, or else the first one found while
    /// walking the stack from top to bottom. It then marks the executor as aborted. The finally
    /// block always unlocks the current item, checks in registered documents and removes the
    /// client-script count from the session cache.
    /// </summary>
    private void HandleAbort()
    {
        if (_aborted)
        {
            return;
        }

        try
        {
            ITaskList? taskList = CurrentTaskList.OnAbortTaskList;
            if (taskList == null)
            {
                foreach (TaskExecutorState item in _taskStateStack)
                {
                    taskList = item.TaskList.OnAbortTaskList;
                    if (taskList != null)
                    {
                        break;
                    }
                }
            }

            if (taskList != null)
            {
                // The abort list runs in a nested executor that does not update batch counters but
                // shares the scoped bag, so it sees the values the aborted run wrote.
                Meldanix.Workflow.Tasks.TaskExecutorSettings taskExecutorSettings = new Meldanix.Workflow.Tasks.TaskExecutorSettings();
                taskExecutorSettings.UpdateBatchItemsRemaining = false;
                taskExecutorSettings.ScopedPropertyBag = _scopedPropertyBag;
                Execute(_session, _queue, CurrentWorkItem, taskList, taskExecutorSettings, out var _);
            }

            // Set only after the abort list has run, so a second Abort call returns at once; if
            // the abort list throws, the flag stays false.
            _aborted = true;
        }
        catch (Exception ex)
        {
            throw new Meldanix.Workflow.TaskExecution.TaskExecutionException("Failed to abort task list: " + ex.Message, ex);
        }
        finally
        {
            UnlockCurrentWorkItem();
            AutoCheckInDocuments();
            if (((Meldanix.Core.Session)_session).Cache.ContainsKey(Meldanix.Core.CacheKey.UnityAPIWorkflowClientScriptCount))
            {
                ((Meldanix.Core.Session)_session).Cache.RemoveItem(Meldanix.Core.CacheKey.UnityAPIWorkflowClientScriptCount, true);
            }
        }
    }

    /// <summary>
    /// Remembers the task being resumed and pulls its serialized state out of the properties, or
    /// null when there is none.
    /// </summary>
    private void HandleResumeSetup(Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask resumeTask)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(resumeTask, "resumeTask");
        _resumeTask = resumeTask;
        if (_resumeTask.Properties.ContainsKey("SuspendedTaskState"))
        {
            _resumeTaskStateAsJson = Convert.ToString(_resumeTask.Properties["SuspendedTaskState"]);
        }
        else
        {
            _resumeTaskStateAsJson = null;
        }
    }

    /// <summary>
    /// Processes the head item again and again until the list is empty or a result stops the loop.
    /// With setBatchItemsRemaining, the count means the items after the current one: 3 items give
    /// 2, then 1, then 0, and 0 makes IsLastItem true. Otherwise a count from the settings is used,
    /// if one is given.
    /// </summary>
    private Meldanix.Workflow.Tasks.ExecutionResult ExecuteWorkItemItemList(List<IWorkItem> workItemList, bool setBatchItemsRemaining)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workItemList, "workItemList");
        Meldanix.Workflow.Tasks.ExecutionResult executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
        if (setBatchItemsRemaining)
        {
            _executionArgs.BatchItemsRemaining = _workItemList.Count - 1;
        }
        else if (_taskExecutorSettings.BatchItemsRemaining.HasValue)
        {
            _executionArgs.BatchItemsRemaining = _taskExecutorSettings.BatchItemsRemaining.Value;
        }

        while (workItemList.Count > 0)
        {
            // A system task may run only on items it is defined for; one wrong item throws, and
            // the whole run fails.
            if (InitialTaskList != null && InitialTaskList.IsSystemTask)
            {
                bool isValidSystemTask = true;
                if (_workItemMetaService.GetWorkItemMeta(workItemList[0].WorkItemType).SupportsItemTypes)
                {
                    // WorkView objects take their type from the CLASSID attribute; other types use
                    // ItemTypeID.
                    long itemTypeID = ((workItemList[0].WorkItemType == WorkItemType.workViewObject) ? Convert.ToInt64(workItemList[0]["CLASSID"]) : workItemList[0].ItemTypeID);
                    isValidSystemTask = _taskListProvider.GetSystemTasksForItemType(_session, workItemList[0].WorkItemType, itemTypeID).Contains(InitialTaskList);
                }
                else
                {
                    isValidSystemTask = workItemList[0].WorkItemType == InitialTaskList.WorkItemType;
                }

                if (!isValidSystemTask)
                {
                    throw new InvalidOperationException($"System task '{InitialTaskList}' cannot execute against this item");
                }
            }

            executionResult = ExecuteTaskListsOnWorkItem(workItemList[0]);
            // Any result except BreakAllForAllDocuments clears an abort flag set during this item,
            // so the next item can still run.
            if (executionResult != Meldanix.Workflow.Tasks.ExecutionResult.BreakAllForAllDocuments)
            {
                _aborted = false;
            }

            // The loop stops, and the item stays at the head, on BreakTimer when running in the
            // task service, on break-all, or on suspension. A suspended item is therefore still
            // first when Resume processes the list again.
            if (executionResult == Meldanix.Workflow.Tasks.ExecutionResult.BreakTimer && _taskExecutorSettings.ExecutionContext == Meldanix.Workflow.Tasks.TaskExecutionContext.TaskService || executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.breakAllForAllDocuments || executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
            {
                break;
            }

            workItemList.RemoveAt(0);
            if (setBatchItemsRemaining)
            {
                _executionArgs.BatchItemsRemaining = _workItemList.Count - 1;
            }

            // Every item after the first removed one runs with IsFirstItem false.
            _executionArgs.IsFirstItem = false;
            _processedItemCount++;
            if (_progress != null)
            {
                bool reportProgress = false;
                // The first finished item reports at once; after that, at most one report per
                // second. Items finishing at 0, 400 and 1200 ms give reports after the first and
                // the third.
                if (_lastProgressUpdate == null)
                {
                    _lastProgressUpdate = Stopwatch.StartNew();
                    reportProgress = true;
                }
                else if (_lastProgressUpdate.ElapsedMilliseconds > UpdateProgressIntervalMS)
                {
                    _lastProgressUpdate.Restart();
                    reportProgress = true;
                }

                if (reportProgress)
                {
                    _progress.Report(new Meldanix.Workflow.Tasks.TaskExecutorProgressInfo(_processedItemCount, _totalItemCount));
                }
            }
        }

        return executionResult;
    }

    /// <summary>
    /// Runs all top-level lists on one item, or resumes the suspended stack. A skipped item returns
    /// None, so the outer loop moves on to the next item.
    /// </summary>
    private Meldanix.Workflow.Tasks.ExecutionResult ExecuteTaskListsOnWorkItem(IWorkItem workItem)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workItem, "workItem");
        Meldanix.Workflow.Tasks.ExecutionResult executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
        _cancellationToken.ThrowIfCancellationRequested();
        // A fresh item goes through the lock, queue and ownership checks; a resumed item skips
        // them.
        if (_resumeTask == null)
        {
            CurrentWorkItem = workItem;
            // Reset for each item, because the previous item may have run without a lock.
            _isLockedByCurrentUser = true;
            if (!TryLockCurrentWorkItem(out var lockedBy))
            {
                if (_isContinueWhenWorkItemLocked)
                {
                    _isLockedByCurrentUser = false;
                }
                else
                {
                    // A skipped locked item is recorded with the lock holder. When the first
                    // top-level list logs execution, a transaction entry is written against that
                    // list, or against its event if it is an event task.
                    _failedLockWorkItem2UserIdList.Add(Tuple.Create<WorkItemID, long>(new WorkItemID(CurrentWorkItem), lockedBy.ID));
                    if (_topLevelTaskLists[0].LogExecution)
                    {
                        ITaskList topLevelTask = _topLevelTaskLists[0];
                        Meldanix.Workflow.Core.Events.WorkflowEvent workflowEvent = (topLevelTask.IsEventTask ? ((Meldanix.Workflow.Core.Events.WorkflowEvent)Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Internal.IDataSourceCache>().GetEvents(_session.DataSourceName).Where((IEvent o) => o.TaskListID == topLevelTask.ID).FirstOrDefault()) : null);
                        Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.ITransactionLogService>().CreateEntry(_session, topLevelTask.LifeCycleID, 0L, workItem, (workflowEvent != null) ? ObjectType.Event : ObjectType.TaskList, (workflowEvent != null) ? workflowEvent.ID : topLevelTask.ID, (workflowEvent != null) ? workflowEvent.Name : topLevelTask.Name, 0L, 0L, 0u, "STR_RC_TASKEXECUTIONFAILEDDOCUMENTLOCKED", true);
                    }

                    return Meldanix.Workflow.Tasks.ExecutionResult.None;
                }
            }

            // With ExecuteOnItemsInQueue, the item must be in this executor's queue according to
            // the queue's life cycle; otherwise it is unlocked if this run holds the lock,
            // recorded, and skipped.
            if (_executeOnItemsInQueue && _queue != null)
            {
                ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(_session.DataSourceName, _queue.LifeCycleID);
                IQueue? queue = null;
                if (lifeCycle != null)
                {
                    queue = lifeCycle.GetQueueContainingWorkItem(_session.DataSourceName, workItem);
                }

                if (queue == null || queue.ID != _queue.ID)
                {
                    Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "ExecuteTaskListsOnContent: Content {0} not in Queue {1}", CurrentWorkItem, this.Queue);
                    if (_isLockedByCurrentUser)
                    {
                        UnlockCurrentWorkItem();
                    }

                    _notInQueueWorkItemList.Add(new WorkItemID(workItem));
                    return Meldanix.Workflow.Tasks.ExecutionResult.None;
                }
            }

            // With ownership respected in an ownership-aware queue, the item runs when it is
            // unowned or owned by the current user. A missing queue record blocks it. An unowned
            // item whose first top-level list takes ownership runs only if taking ownership
            // succeeds.
            if (_executeOnItemsInQueue && this.Queue != null && this.Queue.SupportsOwnership && _taskExecutorSettings.RespectOwnership)
            {
                bool canExecute = false;
                Meldanix.Workflow.Core.UnityLifeCycles.UnityWorkItem unityWorkItem = Meldanix.Workflow.Core.UnityLifeCycles.UnityWorkItem.FindByQueueId(_session, CurrentWorkItem.ID, CurrentWorkItem.ClassID, CurrentWorkItem.WorkItemType, this.Queue.ID);
                if (unityWorkItem == null)
                {
                    Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).WriteAlways(WorkflowTraceLevel.Information, "ExecuteTaskListsOnContent: no WorkItemInLifecycle for Content {0} in Queue {1}", CurrentWorkItem, this.Queue);
                }
                else
                {
                    canExecute = unityWorkItem.OwnerID == 0L || unityWorkItem.OwnerID == ((Meldanix.Core.Session)_session).User.ID;
                    if (!canExecute)
                    {
                        Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).WriteAlways(WorkflowTraceLevel.Information, "ExecuteTaskListsOnContent: Cannot execute the task because the Content {0} in Queue {1} is owned by {2}", CurrentWorkItem, this.Queue, unityWorkItem.OwnerID);
                    }
                    else if (unityWorkItem.OwnerID == 0L && _topLevelTaskLists[0].TakesOwnership)
                    {
                        // TakeOwnership itself refuses an item another user claimed after the
                        // owner check; the owned-item limit is not applied to the task list's take.
                        OwnershipOperationResult ownershipOperationResult = Meldanix.Workflow.Core.UnityLifeCycles.UnityWorkItem.TakeOwnership(_session, workItem, this.Queue.ID, respectMaxOwnedNum: false);
                        // Success is the only outcome that lets the item run.
                        canExecute = ownershipOperationResult == OwnershipOperationResult.Success;
                        if (ownershipOperationResult != OwnershipOperationResult.Success)
                        {
                            Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "ExecuteTaskListsOnContent: Content {0} in Queue {1} Take Ownership failed {2}", CurrentWorkItem, this.Queue, ownershipOperationResult);
                        }
                    }
                }

                if (!canExecute)
                {
                    if (_isLockedByCurrentUser)
                    {
                        UnlockCurrentWorkItem();
                    }

                    _failedOwnWorkItemList.Add(new WorkItemID(workItem));
                    return Meldanix.Workflow.Tasks.ExecutionResult.None;
                }
            }

            // Reference-counted. The matching RemovePrimaryItem runs only when the item does not
            // suspend, so a suspended item stays listed until its resumed run finishes.
            _executionArgs.AddPrimaryItem(workItem);
        }
        else
        {
            // On resume, the item comes from the suspended task. The lock and the primary-item
            // entry from the original run are still in place.
            CurrentWorkItem = _resumeTask.Document;
        }

        try
        {
            if (_resumeTask == null)
            {
                // Reset per item so the flags describe only this item's run.
                _itemTransitioned = false;
                _itemDeleted = false;
                // A fresh copy for every item, so each item runs all top-level lists from the
                // start.
                _remainingTopLevelTaskLists = new List<ITaskList>(_topLevelTaskLists);
                while (_remainingTopLevelTaskLists.Count > 0)
                {
                    executionResult = ExecuteTopLevelTaskListOnCurrentDocument(_remainingTopLevelTaskLists[0]);
                    if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
                    {
                        break;
                    }

                    // abortTaskList ends this item's remaining top-level lists; the outer loop
                    // still goes on to the next item.
                    if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.abortTaskList)
                    {
                        _remainingTopLevelTaskLists.Clear();
                        break;
                    }

                    _remainingTopLevelTaskLists.RemoveAt(0);
                }
            }
            else
            {
                // Finishes the suspended stack first. The list at the head was the one that
                // suspended, so it is dropped before the remaining top-level lists run.
                executionResult = ExecuteTaskStateStack();
                if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.abortTaskList)
                {
                    _remainingTopLevelTaskLists.Clear();
                }

                if (executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended && _remainingTopLevelTaskLists.Any())
                {
                    _remainingTopLevelTaskLists.RemoveAt(0);
                    while (_remainingTopLevelTaskLists.Count > 0)
                    {
                        executionResult = ExecuteTopLevelTaskListOnCurrentDocument(_remainingTopLevelTaskLists[0]);
                        if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
                        {
                            break;
                        }

                        if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.abortTaskList)
                        {
                            _remainingTopLevelTaskLists.Clear();
                            break;
                        }

                        _remainingTopLevelTaskLists.RemoveAt(0);
                    }
                }
            }
        }
        finally
        {
            // Releases the lock and checks in documents unless the item suspended; a suspended
            // item keeps both until it is resumed.
            if (executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
            {
                if (_isLockedByCurrentUser)
                {
                    UnlockCurrentWorkItem();
                }

                AutoCheckInDocuments();
            }
        }

        if (executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended)
        {
            _executionArgs.RemovePrimaryItem(workItem);
        }

        return executionResult;
    }

    /// <summary>
    /// Makes the list the initial list and pushes a fresh state for it without saving the current
    /// state, then runs the stack.
    /// </summary>
    private Meldanix.Workflow.Tasks.ExecutionResult ExecuteTopLevelTaskListOnCurrentDocument(ITaskList taskList)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskList, "taskList");
        _initialTaskList = taskList;
        PushNewTaskList(_initialTaskList, saveCurrentState: false);
        return ExecuteTaskStateStack();
    }

    /// <summary>
    /// Pops and runs states until the stack is empty or a stopping result comes back. The result
    /// decides whether the popped state goes back on the stack. The trace scopes are kept in a
    /// queue and disposed in the finally block in the order they were opened, so the Finish lines
    /// are written after the loop, with the result and elapsed time captured by the closures.
    /// </summary>
    private Meldanix.Workflow.Tasks.ExecutionResult ExecuteTaskStateStack()
    {
        Meldanix.Workflow.Tasks.ExecutionResult executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
        Queue<IDisposable> queue = new Queue<IDisposable>();
        try
        {
            while (_taskStateStack.Count > 0 && executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.Exception && executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.breakAllForAllDocuments && executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.breakCurrentDocument && executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.suspended && executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.abortTaskList && executionResult.Type != Meldanix.Workflow.Tasks.ExecutionResultType.breakLoop)
            {
                _currentState = _taskStateStack.Pop();
                ITaskList taskList = _currentState.TaskList;
                Stopwatch sw = Stopwatch.StartNew();
                Meldanix.Workflow.Tasks.ExecutionResultType logResult = Meldanix.Workflow.Tasks.ExecutionResult.None.Type;
                // The closures read logResult and sw when the scope is disposed, so they report
                // the values set after the task list has run.
                queue.Enqueue(Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).WriteScoped(WorkflowTraceLevel.Debug, (_currentState is { TaskListState: { State: TaskListState.StateType.ResumeTaskList } }) ? () => $"Start Resuming task list {taskList}" : ((Func<string>)(() => $"Start Executing task list {taskList}")), (_currentState is { TaskListState: { State: TaskListState.StateType.ResumeTaskList } }) ? () => $"Finish Resuming task list {taskList} Result {logResult} ({sw.ElapsedMilliseconds}ms)" : ((Func<string>)(() => $"Finish Executing task list {taskList} Result {logResult} ({sw.ElapsedMilliseconds}ms)"))));
                executionResult = _taskListExecutor.Execute(taskList, _currentState, _executionArgs);
                logResult = executionResult.Type;
                sw.Stop();
                // A state with a task-list state still has work to do and is pushed back, unless a
                // nested push already put it on the stack.
                bool keepState = _currentState.TaskListState != null;
                switch (executionResult.Type)
                {
                    // abortTaskListAll drops this state and marks the parent now on top with
                    // BreakParentFinal.
                    case Meldanix.Workflow.Tasks.ExecutionResultType.abortTaskListAll:
                        keepState = false;
                        SetNextExecutorResult(Meldanix.Workflow.Tasks.ExecutionResult.BreakParentFinal);
                        break;
                    // breakLoopAll drops this state and tells the parent to break for the current
                    // document.
                    case Meldanix.Workflow.Tasks.ExecutionResultType.breakLoopAll:
                        keepState = false;
                        SetNextExecutorResult(Meldanix.Workflow.Tasks.ExecutionResult.BreakCurrentDocument);
                        break;
                    case Meldanix.Workflow.Tasks.ExecutionResultType.processError:
                    case Meldanix.Workflow.Tasks.ExecutionResultType.skip:
                        keepState = false;
                        break;
                    // Pops enclosing states until one whose list continues after a transition, or
                    // a rule state running its on-true list on related documents. With B above A
                    // on the stack and A set to continue, B is popped and the result is reset to
                    // None, so the loop runs A. If nothing is left, the result stays and ends the
                    // loop.
                    case Meldanix.Workflow.Tasks.ExecutionResultType.abortTaskList:
                    case Meldanix.Workflow.Tasks.ExecutionResultType.breakLoop:
                        if (_taskStateStack.Count > 0)
                        {
                            while (_taskStateStack.Count > 0)
                            {
                                TaskExecutorState taskExecutorState = _taskStateStack.Peek();
                                if (taskExecutorState.TaskList.ContinueAfterTransition)
                                {
                                    break;
                                }

                                if (taskExecutorState.TaskState is RuleState { State: RuleState.StateType.ExecuteOnTrueTaskListOnRelatedDocuments })
                                {
                                    break;
                                }

                                _taskStateStack.Pop();
                            }

                            if (_taskStateStack.Count > 0)
                            {
                                executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
                            }
                        }
                        break;
                }

                if (keepState && !_taskStateStack.Contains(_currentState))
                {
                    _taskStateStack.Push(_currentState);
                }
            }

            // An exception or break-all runs the abort handling, which includes any
            // OnAbortTaskList, and then empties the stack.
            if (executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.Exception || executionResult.Type == Meldanix.Workflow.Tasks.ExecutionResultType.breakAllForAllDocuments)
            {
                Abort();
                _taskStateStack.Clear();
            }
        }
        finally
        {
            foreach (IDisposable item in queue)
            {
                item.Dispose();
            }
        }

        return executionResult;
    }

    /// <summary>
    /// With saveCurrentState, the current state goes below the new list, so it runs again once the
    /// child list has finished.
    /// </summary>
    internal void PushNewTaskList(ITaskList taskList, bool saveCurrentState)
    {
        Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskList, "taskList");
        if (saveCurrentState)
        {
            _taskStateStack.Push(_currentState);
        }

        _taskStateStack.Push(new TaskExecutorState(taskList));
    }

    /// <summary>
    /// Locks the head item and reports who holds the lock when it fails. An empty list counts as
    /// success.
    /// </summary>
    private bool TryLockCurrentWorkItem(out Meldanix.Core.UserInfo? lockedBy)
    {
        bool result = true;
        lockedBy = null;
        if (_workItemList.Count > 0)
        {
            result = WorkflowUtils.TryLockWorkItem(_session, _workItemList[0], out lockedBy, out _unlockItemAfter);
        }

        return result;
    }

    private void UnlockCurrentWorkItem()
    {
        if (_workItemList.Count > 0 && _unlockItemAfter)
        {
            WorkflowUtils.UnlockWorkItem(_session, _workItemList[0]);
        }
    }

    /// <summary>
    /// The current state has already been popped, so the state on top is its parent, and the result
    /// is written into that parent's task-list state.
    /// </summary>
    private void SetNextExecutorResult(Meldanix.Workflow.Tasks.ExecutionResult taskResult)
    {
        Meldanix.Workflow.Shared.Guard.DoNotVerify(taskResult);
        if (_taskStateStack.Count > 0)
        {
            TaskExecutorState taskExecutorState = _taskStateStack.Peek();
            if (taskExecutorState != null)
            {
                taskExecutorState.TaskListState.ExecutionResult = taskResult;
            }
        }
    }

    /// <summary>
    /// Breakpoint debug data is collected only for the Web client.
    /// </summary>
    private bool IsBreakPointDebugInformationSupported()
    {
        return _workflowProperties.Platform == ClientPlatforms.Web;
    }

    /// <summary>
    /// Each registered ID is looked up again; IDs that resolve to no document are skipped. A failed
    /// check-in is logged and does not stop the remaining documents.
    /// </summary>
    private void AutoCheckInDocuments()
    {
        Meldanix.Workflow.Services.IWorkItemMetaService requiredService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkItemMetaService>();
        foreach (WorkItemID autoCheckInDocument in _autoCheckInDocumentList)
        {
            if (requiredService.FindWorkItem(_session, autoCheckInDocument, false) is Meldanix.IDocument document)
            {
                try
                {
                    document.Unlock(Meldanix.LockTypes.AutoCheckedOut);
                }
                catch (Exception e)
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(0, "Unable to check in document " + ((IWorkItem)document).IdentificationStringShort, Microsoft.Extensions.Logging.LogLevel.Error);
                    Meldanix.Logging.ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
        }
    }

    /// <summary>
    /// Disposes the held suspended task and every state left on the stack; later calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_isDisposed)
        {
            return;
        }

        if (disposing)
        {
            if (_currentSuspendedTask != null)
            {
                _currentSuspendedTask.Dispose();
            }

            foreach (TaskExecutorState item in _taskStateStack)
            {
                item.Dispose();
            }
        }

        _isDisposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
