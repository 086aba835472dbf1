/*
 * Holds the context that every action and rule receives: session, queue, property bags, trace, the
 * current item, the task now running and the batch position. The owning TaskExecutor keeps the
 * item in sync through SetWorkItem and replaces the task details through UpdateTaskInfo before
 * each task runs. It also keeps a reference-counted set of primary items and forwards auto
 * check-in requests to the executor's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.TaskExecution;

internal partial class TaskExecutor
{
    /// <summary>
    /// Created once per executor in its constructor, and on its own for filter rules, where no
    /// executor is attached.
    /// </summary>
    private class TaskExecutionArgs : Meldanix.Workflow.Tasks.ITaskExecutionArgs
    {
        private readonly Meldanix.ISession _session;

        private readonly IQueue? _queue;

        private readonly Meldanix.Workflow.PropertyBags.IPropertyBagProvider _propertyBagProvider;

        private readonly Meldanix.Workflow.PropertyBags.ISessionPropertyBag _sessionPropertyBag;

        private readonly Meldanix.Workflow.PropertyBags.IScopedPropertyBag _scopedPropertyBag;

        private readonly IWorkflowTrace _workflowTrace;

        private readonly ClientPlatforms _clientPlatform;

        private readonly IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> _allowedSuspendedTaskTypes;

        /// <summary>
        /// Null for the filter-rule args built by CreateExecutionArgsForFilterRuleExecution.
        /// </summary>
        private readonly TaskExecutor _taskExecutor;

        /// <summary>
        /// Raw JSON handed over by the last UpdateTaskInfo call; GetSuspendedTaskState deserializes
        /// it on request.
        /// </summary>
        private string? _suspendedTaskState;

        private Meldanix.Workflow.Tasks.LastExecutionStatus _lastExecutionStatus;

        private readonly Action<Meldanix.Workflow.Tasks.LastExecutionStatus> _setLastExecutionStatus;

        private IWorkItem? _workItem;

        /// <summary>
        /// Cached result of IsKeywordsReadOnly; null means it has not been worked out since the
        /// last clear.
        /// </summary>
        private bool? _itemKeywordsAreReadOnly;

        /// <summary>
        /// Keyed by item type, ID and class ID; the value holds the latest item instance and how
        /// many times it was added.
        /// </summary>
        private Dictionary<Tuple<WorkItemType, long, long>, Tuple<IWorkItem, long>> _primaryItems = new Dictionary<Tuple<WorkItemType, long, long>, Tuple<IWorkItem, long>>();

        private Meldanix.Workflow.Tasks.ITask? _task;

        private Meldanix.Workflow.Tasks.ITaskTypeService? _taskTypeService;

        private Meldanix.Workflow.Tasks.ITaskTypeConfiguration? _taskConfiguration;

        private long _batchItemsRemaining;

        private bool _isFirstItem;

        private bool _fromWorkFolder;

        private long _associatedPrimaryWorkItemID;

        /// <inheritdoc />
        public Meldanix.ISession Session => _session;

        /// <inheritdoc />
        public IWorkItem? WorkItem => _workItem;

        /// <inheritdoc />
        public IQueue? Queue => _queue;

        /// <inheritdoc />
        public Meldanix.Workflow.PropertyBags.ISessionPropertyBag SessionPropertyBag => _sessionPropertyBag;

        /// <inheritdoc />
        public Meldanix.Workflow.PropertyBags.IScopedPropertyBag ScopedPropertyBag => _scopedPropertyBag;

        /// <inheritdoc />
        public IWorkflowTrace WorkflowTrace => _workflowTrace;

        /// <summary>
        /// Gets the task.
        /// </summary>
        /// <value>
        /// The task.
        /// </value>
        public Meldanix.Workflow.Tasks.ITask? Task => _task;

        /// <summary>
        /// Gets the ID of the current in-context task.
        /// </summary>
        public long TaskID => _task.ID;

        /// <summary>
        /// Gets the Name of the current in-context task.
        /// </summary>
        public string TaskName => _task.Name;

        /// <summary>
        /// Gets the lifecycle.
        /// </summary>
        /// <value>
        /// The lifecycle.
        /// </value>
        public ILifeCycle? LifeCycle
        {
            // No queue means no life cycle.
            get
            {
                if (!(_queue == null))
                {
                    return _queue.LifeCycle;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the life cycle ID.
        /// </summary>
        /// <value>
        /// The life cycle ID.
        /// </value>
        public long LifeCycleID
        {
            // Without a queue the ID is 0.
            get
            {
                if (!(_queue == null))
                {
                    return _queue.LifeCycleID;
                }

                return 0L;
            }
        }

        /// <summary>
        /// Gets the typed configuration.
        /// </summary>
        /// <value>
        /// The typed configuration.
        /// </value>
        public Meldanix.Workflow.Tasks.ITaskTypeConfiguration? TypedConfiguration => _taskConfiguration;

        public Meldanix.Workflow.Tasks.LastExecutionStatus LastExecutionStatus
        {
            get
            {
                return _lastExecutionStatus;
            }
            // The session-cache callback runs only when the value changes; setting the same status
            // twice writes once.
            set
            {
                if (_lastExecutionStatus != value)
                {
                    _lastExecutionStatus = value;
                    _setLastExecutionStatus(value);
                }
            }
        }

        public ClientPlatforms ClientPlatform => _clientPlatform;

        public long BatchItemsRemaining
        {
            get
            {
                return _batchItemsRemaining;
            }
            internal set
            {
                _batchItemsRemaining = value;
            }
        }

        public bool IsFirstItem
        {
            get
            {
                return _isFirstItem;
            }
            internal set
            {
                _isFirstItem = value;
            }
        }

        /// <summary>
        /// True when no items remain after the current one, as in the single-item and filter-rule
        /// cases, where the count is 0.
        /// </summary>
        public bool IsLastItem => _batchItemsRemaining == 0;

        /// <summary>
        /// Returns true if the item's Keywords are in a read only state, false if they are writable or if it
        /// can't be determined whether they are in a read only state (item type does not support Keywords).
        /// </summary>
        /// <returns>Returns true/false</returns>
        public bool IsKeywordsReadOnly
        {
            // Worked out on first use and reused until ClearWorkItemIsKeywordsReadOnlyCachedInfo
            // resets it. Items without keywords count as writable.
            get
            {
                if (!_itemKeywordsAreReadOnly.HasValue)
                {
                    bool flag = false;
                    if (_workItem is IWorkItemWithKeywords workItemWithKeywords && workItemWithKeywords.IsKeywordsReadOnly)
                    {
                        flag = true;
                    }

                    _itemKeywordsAreReadOnly = flag;
                }

                return _itemKeywordsAreReadOnly.Value;
            }
        }

        public long AssociatedPrimaryWorkItemID
        {
            get
            {
                return _associatedPrimaryWorkItemID;
            }
            internal set
            {
                _associatedPrimaryWorkItemID = value;
            }
        }

        public bool FromWorkFolder
        {
            get
            {
                return _fromWorkFolder;
            }
            internal set
            {
                _fromWorkFolder = value;
            }
        }

        /// <summary>
        /// Built fresh on each read from the primary-item counts.
        /// </summary>
        public IEnumerable<IWorkItem> CachedPrimaryWorkItems => GetPrimaryItemList();

        public Meldanix.Workflow.Tasks.ITaskTypeService TaskTypeService => _taskTypeService;

        public IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> AllowedSuspendedTaskTypes => _allowedSuspendedTaskTypes;

        /// <summary>
        /// Stores the context values. A null list of allowed suspended task types becomes an empty
        /// sequence, so every type is then reported as unsupported.
        /// </summary>
        public TaskExecutionArgs(Meldanix.ISession session, IQueue? queue, Meldanix.Workflow.PropertyBags.IPropertyBagProvider propertyBagProvider, Meldanix.Workflow.PropertyBags.ISessionPropertyBag sessionPropertyBag, Meldanix.Workflow.PropertyBags.IScopedPropertyBag? scopedPropertyBag, IWorkflowTrace workflowTrace, Meldanix.Workflow.Tasks.LastExecutionStatus lastExecutionStatus, Action<Meldanix.Workflow.Tasks.LastExecutionStatus> setLastExecutionStatus, ClientPlatforms clientPlatform, IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes, long batchItemsRemaining, bool isFirstItem, bool fromWorkFolder, long associatedPrimaryWorkItemID, TaskExecutor? taskExecutor)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(propertyBagProvider, "propertyBagProvider");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(sessionPropertyBag, "sessionPropertyBag");
            Meldanix.Workflow.Shared.Guard.DoNotVerify(scopedPropertyBag);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workflowTrace, "workflowTrace");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(setLastExecutionStatus, "setLastExecutionStatus");
            Meldanix.Workflow.Shared.Guard.DoNotVerify<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>>(allowedSuspendedTaskTypes);
            Meldanix.Workflow.Shared.Guard.DoNotVerify(batchItemsRemaining);
            Meldanix.Workflow.Shared.Guard.DoNotVerify(associatedPrimaryWorkItemID);
            Meldanix.Workflow.Shared.Guard.DoNotVerify(taskExecutor);
            _session = session;
            _queue = queue;
            _propertyBagProvider = propertyBagProvider;
            _sessionPropertyBag = sessionPropertyBag;
            _scopedPropertyBag = scopedPropertyBag;
            _workflowTrace = workflowTrace;
            _lastExecutionStatus = lastExecutionStatus;
            _setLastExecutionStatus = setLastExecutionStatus;
            _clientPlatform = clientPlatform;
            _allowedSuspendedTaskTypes = allowedSuspendedTaskTypes ?? Enumerable.Empty<Meldanix.Workflow.Tasks.SuspendedTaskType>();
            _batchItemsRemaining = batchItemsRemaining;
            _isFirstItem = isFirstItem;
            _fromWorkFolder = fromWorkFolder;
            _associatedPrimaryWorkItemID = associatedPrimaryWorkItemID;
            _taskExecutor = taskExecutor;
        }

        /// <inheritdoc />
        public bool IsSuspendedTaskTypeSupportedByClient(Meldanix.Workflow.Tasks.SuspendedTaskType suspendedTaskType)
        {
            // Any type not in the allowed list is traced with the current task's ID and name, so
            // UpdateTaskInfo must have run first.
            bool flag = false;
            if (_allowedSuspendedTaskTypes != null)
            {
                flag = _allowedSuspendedTaskTypes.Contains(suspendedTaskType);
            }

            if (!flag)
            {
                WorkflowTrace.Write($"The action or rule [{TaskID}] {TaskName} requires some user interaction which is not available in the client. " + "The action or rule will perform its default behavior.");
            }

            return flag;
        }

        /// <inheritdoc />
        public void UpdateTaskInfo(Meldanix.Workflow.Tasks.ITask task, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService, Meldanix.Workflow.Tasks.ITaskTypeConfiguration taskConfiguration, string? suspendedTaskState)
        {
            // Replaces the current task, its service, its configuration and its suspended state in
            // one step. A null state makes GetSuspendedTaskState return the default value.
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(task, "task");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskTypeService, "taskTypeService");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskConfiguration, "taskConfiguration");
            Meldanix.Workflow.Shared.Guard.DoNotVerify(suspendedTaskState);
            _task = task;
            _taskTypeService = taskTypeService;
            _taskConfiguration = taskConfiguration;
            _suspendedTaskState = suspendedTaskState;
        }

        internal void SetWorkItem(IWorkItem? workItem)
        {
            Meldanix.Workflow.Shared.Guard.DoNotVerify(workItem);
            _workItem = workItem;
        }

        /// <summary>
        /// Peristent property bag (I.E. custom properties)
        /// Will throw exception if the current action/rule is not scoped to a life cycle
        /// </summary>
        public Meldanix.Workflow.PropertyBags.IWorkItemPersistentPropertyBag GetPersistentPropertyBagForCurrentActionOrRule(Meldanix.ISession session, IWorkItem workItem)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(workItem, "workItem");
            // The lifecycle comes from the current task, not from the queue; 0 means the task has
            // no lifecycle, and the call throws.
            long lifeCycleID = Task.LifeCycleID;
            if (lifeCycleID == 0L)
            {
                throw new Exception("The action/rule attempted to get the persistent property bag when it is not scoped to a life cycle");
            }

            return _propertyBagProvider.GetWorkItemPersistentPropertyBag(session, lifeCycleID, workItem, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.RefreshFromTransactionalStorage);
        }

        /// <summary>
        /// With a single document workflow, each iteration performs a system lock of the
        /// document and checks it in. When the Document's keywords are used as a PKD for
        /// another document workflow, each iteration of the loop must check keyword "read
        /// only" mode because it becomes R/O when checked out. This method clears the cache
        /// to insure a fresh check.
        /// </summary>
        public void ClearWorkItemIsKeywordsReadOnlyCachedInfo()
        {
            _itemKeywordsAreReadOnly = null;
        }

        /// <summary>
        /// Marks a document to be checked back in when the task lists complete.
        /// </summary>
        public void AddDocumentToAutoCheckInList(Meldanix.IDocument document)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, "document");
            // Stored in the owning executor's set, so adding the same document twice registers it
            // once.
            _taskExecutor._autoCheckInDocumentList.Add(new WorkItemID(document));
        }

        /// <summary>
        /// Removes a document from the documents checked back in when the task lists complete.
        /// </summary>
        public void RemoveDocumentFromAutoCheckInList(Meldanix.IDocument document)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, "document");
            _taskExecutor._autoCheckInDocumentList.Remove(new WorkItemID(document));
        }

        /// <inheritdoc />
        public void AddPrimaryItem(IWorkItem item)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            // Items are matched by type, ID and class ID, so different instances of one item share
            // a count.
            Tuple<WorkItemType, long, long> key = new Tuple<WorkItemType, long, long>(item.WorkItemType, item.ID, item.ClassID);
            // Add A twice and the count is 2; one RemovePrimaryItem leaves it listed with 1, and a
            // second call removes it.
            if (_primaryItems.TryGetValue(key, out var value))
            {
                _primaryItems[key] = new Tuple<IWorkItem, long>(item, value.Item2 + 1);
            }
            else
            {
                _primaryItems[key] = new Tuple<IWorkItem, long>(item, 1L);
            }
        }

        /// <inheritdoc />
        public void RemovePrimaryItem(IWorkItem item)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            Tuple<WorkItemType, long, long> key = new Tuple<WorkItemType, long, long>(item.WorkItemType, item.ID, item.ClassID);
            // Removing an item that was never added does nothing.
            if (_primaryItems.TryGetValue(key, out var value))
            {
                if (value.Item2 == 1L)
                {
                    _primaryItems.Remove(key);
                }
                else
                {
                    _primaryItems[key] = new Tuple<IWorkItem, long>(item, value.Item2 - 1L);
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<IWorkItem> GetPrimaryItemList()
        {
            // Returns a copy, so later adds and removes do not change a list already handed out.
            List<IWorkItem> list = new List<IWorkItem>();
            foreach (Tuple<IWorkItem, long> value in _primaryItems.Values)
            {
                list.Add(value.Item1);
            }

            return list;
        }

        /// <inheritdoc />
        public T? GetSuspendedTaskState<T>()
        {
            // Null or empty state gives default(T); anything else is deserialized from JSON as T.
            if (string.IsNullOrEmpty(_suspendedTaskState))
            {
                return default(T);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(_suspendedTaskState, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
