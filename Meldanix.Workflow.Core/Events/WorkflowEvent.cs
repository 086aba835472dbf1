/*
 * Wraps one wfevent data row as a workflow event and runs its task list against work items. The
 * static Execute*Event methods find the events that apply and call the instance execute method on
 * each. System events are found by source and category, narrowed by work-item-type link rows when
 * a subcategory is given. Queue and lifecycle events are found as the single event scoped to that
 * queue or lifecycle. execute skips disabled events, keeps only the items whose type is linked to
 * the event where the source requires it, optionally copies caller-supplied values into a property
 * bag, and hands the rest to TaskExecutor. Queue and lifecycle scope objects are loaded lazily
 * under one shared lock, and every service comes from ServiceProvider.
 */
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Core;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.TaskExecution;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#nullable disable
namespace Meldanix.Workflow.Core.Events
{
  /// <summary>
  /// The read-only accessors map straight to columns of the wrapped wfevent row held in dataObject,
  /// so the object reflects whatever row it was built or loaded with.
  /// </summary>
  internal class WorkflowEvent : 
    CoreDataObjectContainerDataSourceBased<wfevent>,
    IDataIndexedById,
    ICoreObjectIndexedById,
    IDataIndexedByName,
    ICoreObjectIndexedByName,
    INameLocalized,
    IEvent
  {
    private readonly ILifeCycleProvider _lifeCycleProvider;
    private readonly IQueueProvider _queueProvider;
    /// <summary>
    /// Equals the 0L subcategory that ExecuteSystemEvent treats as "no subcategory filter".
    /// </summary>
    private const long NO_EVENT_SUBCATEGORIES = 0;
    /// <summary>
    /// Cached scope objects, filled on first access of LifeCycle or Queue and left null when
    /// ScopeType does not match.
    /// </summary>
    private ILifeCycle _lifeCycle;
    private IQueue _queue;
    private readonly IPropertyBagService _propertyBagService;
    /// <summary>
    /// Single lock shared by the Queue and LifeCycle getters, so a first load of one can briefly
    /// wait on the other.
    /// </summary>
    private readonly object _lock = new object();
    /// <summary>
    /// Keyed by the property name offered to the caller's callback; each value's
    /// WorkflowPropertyName says where a returned value is written in execute. It is empty by
    /// default, which turns off the callback step.
    /// </summary>
    private Dictionary<string, WorkflowEventProps> _eventProps = new Dictionary<string, WorkflowEventProps>();

    /// <summary>
    /// Resolves the three services but assigns neither DataSourceName nor dataObject, so the
    /// row-backed members need those set by other code before use.
    /// </summary>
    [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
    public WorkflowEvent()
    {
      this._lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
      this._queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
      this._propertyBagService = ServiceProvider.GetRequiredService<IPropertyBagService>();
    }

    /// <summary>
    /// Requires a non-blank data source name. dbEvent is stored as given without a null check, and
    /// every row-backed property reads from it.
    /// </summary>
    internal WorkflowEvent(string dataSourceName, wfevent dbEvent)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof (dataSourceName), (string) null, new object[0]);
      Guard.DoNotVerify<wfevent>(dbEvent);
      this._lifeCycleProvider =
        ServiceProvider.GetRequiredService<ILifeCycleProvider>();
      this._queueProvider =
        ServiceProvider.GetRequiredService<IQueueProvider>();
      this._propertyBagService =
        ServiceProvider.GetRequiredService<IPropertyBagService>();
      this.DataSourceName = dataSourceName;
      this.dataObject = dbEvent;
    }

    public long ID => this.dataObject.wfeventnum;

    public string Name => this.dataObject.wfeventname;

    /// <summary>
    /// Returns the raw name; no localization lookup is done.
    /// </summary>
    public string NameLocalized => this.Name;

    public long EventCategory => this.dataObject.wfeventcategory;

    public long ContentType => this.dataObject.wfcontenttype;

    /// <summary>
    /// Casts the stored number to the enum without a range check, so an unknown value yields an
    /// unnamed enum value.
    /// </summary>
    public WorkflowEventSource EventSource =>
      (WorkflowEventSource) this.dataObject.wfeventsource;

    public long TaskListID => this.dataObject.tasklistnum;

    public ITaskList TaskList
    {
      get
      {
        // Looked up on every access rather than cached; a missing task list raises
        // InvalidConfigurationException naming the event and the stored id.
        ITaskList taskList = ServiceProvider
          .GetRequiredService<ITaskListProvider>()
          .GetTaskList(this.DataSourceName, this.dataObject.tasklistnum);
        return taskList != null ? taskList : throw new InvalidConfigurationException(string.Format("Workflow Event {0} Invalid Task List Id {1}", this.ToString(),
              this.dataObject.tasklistnum));
      }
    }

    public RepositoryItemType ScopeType =>
      (RepositoryItemType) this.dataObject.scopetype;

    public long Scope => this.dataObject.scope;

    public IQueue Queue
    {
      get
      {
        // Only a queue-scoped event loads a queue; for other scope types the getter returns null
        // without calling the provider.
        if (this.ScopeType == RepositoryItemType.Queue && this._queue == null)
        {
          lock (this._lock)
          {
            // Checked again inside the lock so that two threads racing on first access load the
            // queue only once.
            if (this._queue == null)
              this._queue = this._queueProvider.GetQueue(this.DataSourceName,
                this.Scope);
          }
          // A failed lookup throws and leaves _queue null, so the next access retries the
          // provider.
          return this._queue != null ? this._queue : throw new InvalidConfigurationException(string.Format("Workflow Event {0} Invalid Queue Id {1}", this.ToString(), this.Scope));
        }
        return this._queue;
      }
    }

    public ILifeCycle LifeCycle
    {
      get
      {
        // Same lazy, double-checked pattern as Queue, active only when ScopeType is LifeCycle;
        // other scopes get null.
        if (this.ScopeType == RepositoryItemType.LifeCycle && this._lifeCycle == null)
        {
          lock (this._lock)
          {
            if (this._lifeCycle == null)
              this._lifeCycle = this._lifeCycleProvider.GetLifeCycle(
                this.DataSourceName, this.Scope);
          }
          // A failed lookup throws and leaves the cache empty, so later reads retry.
          return this._lifeCycle != null ? this._lifeCycle : throw new InvalidConfigurationException(string.Format("Workflow Event {0} Invalid LifeCycle Id {1}", this.ToString(), this.Scope));
        }
        return this._lifeCycle;
      }
    }

    /// <summary>
    /// Each of these flags is a bit test on the row's flags column against WorkflowEventFlags.
    /// </summary>
    public bool Disabled =>
      FlagUtility.IsFlagSet<WorkflowEventFlags>(
        this.dataObject.flags, WorkflowEventFlags.Disabled);

    public bool LogExecution =>
      FlagUtility.IsFlagSet<WorkflowEventFlags>(
        this.dataObject.flags, WorkflowEventFlags.LogExecution);

    public bool UseScopedProperties =>
      FlagUtility.IsFlagSet<WorkflowEventFlags>(
        this.dataObject.flags, WorkflowEventFlags.UseScopedProperties);

    /// <summary>
    /// The setter replaces the whole dictionary reference. execute reads Keys only when a callback
    /// is given, and a null assigned here would then throw.
    /// </summary>
    public Dictionary<string, WorkflowEventProps> EventProperties
    {
      get => this._eventProps;
      set => this._eventProps = value;
    }

    /// <summary>
    /// True for the Repository and Notification sources. For these, execute keeps only the items
    /// whose type is linked to this event; every other source passes all items through.
    /// </summary>
    private bool itemDependentEventSubcategories
    {
      get
      {
        bool dependentEventSubcategories = false;
        switch (this.EventSource)
        {
          case WorkflowEventSource.Repository:
          case WorkflowEventSource.Notification:
            dependentEventSubcategories = true;
            break;
        }
        return dependentEventSubcategories;
      }
    }

    public SuspendedTask SuspendedTask { get; private set; }

    public IEnumerable<IWorkItem> TransitionedWorkItems { get; private set; }

    public IEnumerable<IWorkItem> ModifiedWorkItems { get; private set; }

    public string ExecutionMessage { get; private set; }

    /// <summary>
    /// Single-item form with no subcategory: passing 0L makes the main overload select events by
    /// source and category only.
    /// </summary>
    public static List<ExecutionResult> ExecuteSystemEvent(
      Meldanix.ISession session,
      IWorkItem item,
      TaskExecutorSettings options,
      WorkflowEventSource eventSource,
      long eventCategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.DoNotVerify<Meldanix.ISession>(session);
      Guard.DoNotVerify<IWorkItem>(item);
      Guard.DoNotVerify<TaskExecutorSettings>(options);
      Guard.DoNotVerify<long>(eventCategory);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      return WorkflowEvent.ExecuteSystemEvent(session, new List<IWorkItem>() { item }.AsEnumerable<IWorkItem>(), options, eventSource, eventCategory, 0L, callback);
    }

    /// <summary>
    /// Single-item form that forwards the subcategory. A nonzero value turns on the work-item-type
    /// filtering and count checks of GetEventsForSourceCategoryAndSubcategory.
    /// </summary>
    public static List<ExecutionResult> ExecuteSystemEvent(
      Meldanix.ISession session,
      IWorkItem item,
      TaskExecutorSettings options,
      WorkflowEventSource eventSource,
      long eventCategory,
      long eventSubCategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.DoNotVerify<Meldanix.ISession>(session);
      Guard.DoNotVerify<IWorkItem>(item);
      Guard.DoNotVerify<TaskExecutorSettings>(options);
      Guard.DoNotVerify<long>(eventCategory);
      Guard.DoNotVerify<long>(eventSubCategory);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      return WorkflowEvent.ExecuteSystemEvent(session, new List<IWorkItem>() { item }.AsEnumerable<IWorkItem>(), options, eventSource, eventCategory, eventSubCategory, callback);
    }

    public static List<ExecutionResult> ExecuteSystemEvent(
      Meldanix.ISession session,
      IEnumerable<IWorkItem> items,
      TaskExecutorSettings options,
      WorkflowEventSource eventSource,
      long eventCategory,
      long eventSubCategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.VerifyArgumentNotNull<Meldanix.ISession>(session, nameof (session), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<IEnumerable<IWorkItem>>(items, nameof (items), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<TaskExecutorSettings>(options, nameof (options), (string) null, new object[0]);
      // An empty item list is rejected here, as in every list overload and in execute, so events
      // never run against no items.
      Guard.VerifyArgumentNotFalse(items.HasItems<IWorkItem>(), "items.HasItems()", (string) null, new object[0]);
      Guard.DoNotVerify<long>(eventCategory);
      Guard.DoNotVerify<long>(eventSubCategory);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      // Queue and lifecycle events are matched by scope and run through ExecuteQueueEvent and
      // ExecuteLifeCycleEvent. Here they are traced and rejected with
      // InvalidConfigurationException.
      if (eventSource == WorkflowEventSource.Queue ||
          eventSource == WorkflowEventSource.LifeCycle)
      {
        string message = string.Format("Invalid Workflow Event Source {0} Category {1}", eventSource,
            eventCategory);
        WorkflowTrace.GetWorkflowTrace((Meldanix.ISession) session)
          .WriteAlways(WorkflowTraceLevel.Minimum, message, new object[0]);
        throw new InvalidConfigurationException(message);
      }
      // Subcategory 0 means no type filter. The chosen sequence is enumerated several times below
      // (HasItems, Count, foreach), and the unfiltered one is a deferred LINQ query that is re-run
      // each time.
      IEnumerable<WorkflowEvent> source1 = eventSubCategory == 0L
        ? WorkflowEvent.GetEventsForSourceAndCategory(
          session.DataSourceName, eventSource, eventCategory)
        : WorkflowEvent.GetEventsForSourceCategoryAndSubcategory(
          session.DataSourceName, eventSource, eventCategory, eventSubCategory);
      List<ExecutionResult> executionResultList = new List<ExecutionResult>();
      // Finding no matching event is not an error: the empty result list is returned after a
      // trace.
      if (source1 == null || !source1.HasItems<WorkflowEvent>())
      {
        WorkflowTrace.GetWorkflowTrace(
            (Meldanix.ISession) session)
          .Write(WorkflowTraceLevel.Basic, "No Events For Event Source {0} Category {1} Item Type {2}",
            eventSource, eventCategory, eventSubCategory);
      }
      else
      {
        WorkflowTrace.GetWorkflowTrace(
            (Meldanix.ISession) session)
          .Write(WorkflowTraceLevel.Basic, "{0} Events For Event Source {1} Category {2} Item Type {3}",
            source1.Count<WorkflowEvent>(), eventSource, eventCategory,
            eventSubCategory);
        // Produces one result per event, in query order, with a null queue. An exception from any
        // event's execute propagates and leaves the later events unrun.
        foreach (WorkflowEvent workflowEvent in source1)
          executionResultList.Add(
            workflowEvent.execute(
              (Meldanix.Core.Session) session, items, options, (IQueue) null, callback));
      }
      return executionResultList;
    }

    /// <summary>
    /// Single-item wrapper around the list overload.
    /// </summary>
    internal static ExecutionResult ExecuteQueueEvent(
      Meldanix.ISession session,
      IWorkItem workItem,
      TaskExecutorSettings options,
      IQueue queue,
      QueueWorkflowEventCategory eventcategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.DoNotVerify<Meldanix.ISession>(session);
      Guard.DoNotVerify<IWorkItem>(workItem);
      Guard.DoNotVerify<TaskExecutorSettings>(options);
      Guard.DoNotVerify<IQueue>(queue);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      return WorkflowEvent.ExecuteQueueEvent(session, new List<IWorkItem>()
        {
          workItem
        }.AsEnumerable<IWorkItem>(), options, queue, eventcategory,
        callback);
    }

    internal static ExecutionResult ExecuteQueueEvent(
      Meldanix.ISession session,
      IEnumerable<IWorkItem> workItems,
      TaskExecutorSettings options,
      IQueue queue,
      QueueWorkflowEventCategory eventCategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.VerifyArgumentNotNull<Meldanix.ISession>(session, nameof (session), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<IEnumerable<IWorkItem>>(workItems, nameof (workItems), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<TaskExecutorSettings>(options, nameof (options), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<IQueue>(queue, nameof (queue), (string) null, new object[0]);
      Guard.VerifyArgumentNotFalse(workItems.HasItems<IWorkItem>(), "workItems.HasItems()", (string) null, new object[0]);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      // Stays None only if the lookup below succeeds and execute itself returns None.
      ExecutionResult none = ExecutionResult.None;
      WorkflowEvent workflowEvent;
      if (!WorkflowEvent.tryGetQueueEventForCategory(session.DataSourceName, eventCategory, queue, out workflowEvent))
      {
        // NoTaskListForEvent covers both a queue that does not support the category and a queue
        // with no event of that category. More than one event throws inside the lookup instead.
        none = ExecutionResult.NoTaskListForEvent;
      }
      else
      {
        WorkflowTrace.GetWorkflowTrace(
            (Meldanix.ISession) session)
          .Write(WorkflowTraceLevel.Basic, "Got category {0} Event For Queue {1}: {2}", eventCategory,
            queue.ToString(), workflowEvent.ToString());
        // The queue is passed on to TaskExecutor together with the items.
        none = workflowEvent.execute((Meldanix.Core.Session) session, workItems, options, queue, callback);
      }
      return none;
    }

    internal static ExecutionResult ExecuteLifeCycleEvent(
      Meldanix.ISession session,
      IWorkItem item,
      TaskExecutorSettings options,
      IQueue queue,
      LifeCycleWorkflowEventCategory eventcategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.DoNotVerify<Meldanix.ISession>(session);
      Guard.DoNotVerify<IWorkItem>(item);
      Guard.DoNotVerify<TaskExecutorSettings>(options);
      Guard.DoNotVerify<IQueue>(queue);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      return WorkflowEvent.ExecuteLifeCycleEvent(session, new List<IWorkItem>()
        {
          item
        }.AsEnumerable<IWorkItem>(), options, queue, eventcategory,
        callback);
    }

    internal static ExecutionResult ExecuteLifeCycleEvent(
      Meldanix.ISession session,
      IEnumerable<IWorkItem> items,
      TaskExecutorSettings options,
      IQueue queue,
      LifeCycleWorkflowEventCategory eventCategory,
      TryGetWorkflowEventProperties callback)
    {
      Guard.VerifyArgumentNotNull<Meldanix.ISession>(session, nameof (session), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<IEnumerable<IWorkItem>>(items, nameof (items), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<TaskExecutorSettings>(options, nameof (options), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull<IQueue>(queue, nameof (queue), (string) null, new object[0]);
      Guard.VerifyArgumentNotFalse(items.HasItems<IWorkItem>(), "items.HasItems()", (string) null, new object[0]);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      ExecutionResult none = ExecutionResult.None;
      WorkflowEvent workflowEvent;
      // The lifecycle comes from the queue, so queue.LifeCycle must be non-null here; the same
      // queue is then passed to execute.
      if (!WorkflowEvent.tryGetLifeCycleEventForCategory(session.DataSourceName, eventCategory, queue.LifeCycle,
            out workflowEvent))
      {
        none = ExecutionResult.NoTaskListForEvent;
      }
      else
      {
        WorkflowTrace.GetWorkflowTrace(
            (Meldanix.ISession) session)
          .Write(WorkflowTraceLevel.Basic, "Got category {0} Event For LifeCycle {1}: {2}",
            eventCategory,
            queue.LifeCycle.ToString(), workflowEvent.ToString());
        none = workflowEvent.execute((Meldanix.Core.Session) session, items, options, queue, callback);
      }
      return none;
    }

    public static IEnumerable<WorkflowEvent> GetEventsForSourceAndCategory(
      string dataSourceName,
      WorkflowEventSource source,
      long category)
    {
      Guard.DoNotVerify<string>(dataSourceName);
      Guard.DoNotVerify<long>(category);
      // Deferred query over all events from the provider. Cast throws InvalidCastException when
      // enumerated if the provider yields something that is not a WorkflowEvent.
      return ServiceProvider.GetRequiredService<IEventProvider>()
        .GetEvents(dataSourceName).Cast<WorkflowEvent>().Where<WorkflowEvent>((Func<WorkflowEvent, bool>)
        (o => o.EventSource == source && o.EventCategory == category));
    }

    public static IEnumerable<WorkflowEvent> GetEventsForSourceCategoryAndSubcategory(
      string dataSourceName,
      WorkflowEventSource source,
      long category,
      long subCategory)
    {
      Guard.DoNotVerify<string>(dataSourceName);
      Guard.DoNotVerify<long>(category);
      Guard.DoNotVerify<long>(subCategory);
      WorkflowEventList workflowEventList = new WorkflowEventList();
      IEnumerable<WorkflowEvent> source1 =
        WorkflowEvent.GetEventsForSourceAndCategory(
          dataSourceName, source, category);
      // Link rows map work item types to events. Only rows for the requested subcategory are kept,
      // and the nested loops below add an event once per matching row.
      IEnumerable<IWorkItemTypexWorkflowEvent>
        workItemTypexWorkflowEvents =
          ServiceProvider.GetRequiredService<IDataSourceCache>()
            .GetWorkItemTypexWFEventList(dataSourceName)
            .Where<IWorkItemTypexWorkflowEvent>(
              (Func<IWorkItemTypexWorkflowEvent, bool>)
              (e => e.WorkItemTypeID == subCategory));
      // Example: if event 7 is matched by two link rows for subcategory 3, it is added twice,
      // giving a count of 2 for one event.
      foreach (WorkflowEvent workflowEvent in source1)
      {
        foreach (IWorkItemTypexWorkflowEvent itemTypexWorkflowEvent in
                 workItemTypexWorkflowEvents)
        {
          if (itemTypexWorkflowEvent.WorkflowEventID == workflowEvent.ID)
            ((DataObjectListBase<WorkflowEvent>) workflowEventList).Add(
              workflowEvent);
        }
      }
      // The list is never null here, so matchCount is just the number of matching links. For
      // example, two matching links give matchCount = 2.
      long matchCount = workflowEventList == null ? 0L : (long) workflowEventList.Count<WorkflowEvent>();
      // When the helper says items must be assigned to one event instance, anything other than
      // exactly one match, including zero, throws.
      if (matchCount != 1L && WFEventCommonUtils.AssociatedItemsAreRequiredToBeAssignedToOneEventInstance(
            source, category))
        throw new InvalidConfigurationException(
          string.Format("Workflow Event Source {0} Category {1} Subcategory {2}: Expected 1 Event, Actual ({3})",
            source, category, subCategory, matchCount));
      // Thick and Notification sources allow zero or one match, and two or more throw. For
      // Repository with two matches, where the exactly-one rule does not apply, both are returned.
      if (matchCount > 1L && WorkflowEvent.zeroOrOneEventsPerSubcategory(source))
        throw new InvalidConfigurationException(
          string.Format("Workflow Event Source {0} Category {1} Subcategory {2}: too many events ({3})",
            source, category, subCategory, matchCount));
      return workflowEventList;
    }

    /// <summary>
    /// Uses the same link-row join as the subcategory lookup but has no category filter and no
    /// count checks. Every event of the source that is linked to the type is returned, repeated
    /// once per matching link row.
    /// </summary>
    public static IEnumerable<WorkflowEvent> GetEventsForSourceAndTypeID(
      string datasourcename,
      WorkflowEventSource source,
      long itemTypeID)
    {
      Guard.DoNotVerify<string>(datasourcename);
      Guard.DoNotVerify<long>(itemTypeID);
      CoreObjectList<IEvent> coreObjectList = new CoreObjectList<IEvent>();
      IEnumerable<WorkflowEvent> workflowEvents =
        ServiceProvider.GetRequiredService<IEventProvider>()
          .GetEvents(datasourcename).Cast<WorkflowEvent>().Where<WorkflowEvent>(
            (Func<WorkflowEvent, bool>) (o => o.EventSource == source));
      IEnumerable<IWorkItemTypexWorkflowEvent>
        workItemTypexWorkflowEvents =
          ServiceProvider.GetRequiredService<IDataSourceCache>()
            .GetWorkItemTypexWFEventList(datasourcename)
            .Where<IWorkItemTypexWorkflowEvent>(
              (Func<IWorkItemTypexWorkflowEvent, bool>)
              (e => e.WorkItemTypeID == itemTypeID));
      foreach (WorkflowEvent workflowEvent in workflowEvents)
      {
        foreach (IWorkItemTypexWorkflowEvent itemTypexWorkflowEvent in
                 workItemTypexWorkflowEvents)
        {
          if (itemTypexWorkflowEvent.WorkflowEventID == workflowEvent.ID)
            coreObjectList.Add((IEvent) workflowEvent);
        }
      }
      return coreObjectList.Cast<WorkflowEvent>();
    }

    /// <summary>
    /// Returns false with a null event when the queue does not support the category, without
    /// touching the cache.
    /// </summary>
    private static bool tryGetQueueEventForCategory(
      string dataSourceName,
      QueueWorkflowEventCategory category,
      IQueue queue,
      out WorkflowEvent workflowEvent)
    {
      Guard.DoNotVerify<string>(dataSourceName);
      Guard.DoNotVerify<IQueue>(queue);
      if (!queue.SupportsEventCategory(category))
      {
        workflowEvent = (WorkflowEvent) null;
        return false;
      }
      // Events come from IDataSourceCache here, not from IEventProvider as in the source and
      // category lookups. An event matches only if its source, category, scope type and scope id
      // all point at this queue.
      IEnumerable<WorkflowEvent> source = ServiceProvider
        .GetRequiredService<IDataSourceCache>().GetEvents(dataSourceName)
        .Cast<WorkflowEvent>().Where<WorkflowEvent>((Func<WorkflowEvent, bool>)
          (o =>
          {
            return o.EventSource == WorkflowEventSource.Queue &&
                   o.EventCategory == (long) category &&
                   o.ScopeType == RepositoryItemType.Queue &&
                   o.Scope == ((ICoreObjectIndexedById) queue).ID;
          }));
      // A count of 0 returns false with a null event, 1 returns true with that event, and 2 or
      // more throws naming the count.
      long count = source.Count<WorkflowEvent>();
      if (count > 1L)
        throw new InvalidConfigurationException(
          string.Format("Found {0} Workflow Queue Events Category {1} Queue Id {2} (expecting only 1)",
            count, category, ((ICoreObjectIndexedById) queue).ID));
      workflowEvent = source.FirstOrDefault<WorkflowEvent>();
      return count == 1L;
    }

    /// <summary>
    /// Same match and count rules as the queue lookup, applied to the lifecycle's id, and with no
    /// category-support check.
    /// </summary>
    private static bool tryGetLifeCycleEventForCategory(
      string dataSourceName,
      LifeCycleWorkflowEventCategory category,
      ILifeCycle lifecycle,
      out WorkflowEvent workflowEvent)
    {
      Guard.DoNotVerify<string>(dataSourceName);
      Guard.DoNotVerify<ILifeCycle>(lifecycle);
      IEnumerable<WorkflowEvent> source = ServiceProvider
        .GetRequiredService<IDataSourceCache>().GetEvents(dataSourceName)
        .Cast<WorkflowEvent>().Where<WorkflowEvent>((Func<WorkflowEvent, bool>)
          (o =>
          {
            return o.EventSource == WorkflowEventSource.LifeCycle &&
                   o.EventCategory == (long) category &&
                   o.ScopeType == RepositoryItemType.LifeCycle &&
                   o.Scope == ((ICoreObjectIndexedById) lifecycle).ID;
          }));
      long count = source.Count<WorkflowEvent>();
      if (count > 1L)
        throw new InvalidConfigurationException(
          string.Format("Found {0} Workflow LifeCycle Events Category {1} Lifecycle Id {2} (expecting only 1)",
            count, category, ((ICoreObjectIndexedById) lifecycle).ID));
      workflowEvent = source.FirstOrDefault<WorkflowEvent>();
      return count == 1L;
    }

    /// <summary>
    /// Returns true for Thick and Notification only; GetEventsForSourceCategoryAndSubcategory uses
    /// it to cap matches at one.
    /// </summary>
    private static bool zeroOrOneEventsPerSubcategory(WorkflowEventSource source)
    {
      bool perSubcategory = false;
      switch (source)
      {
        case WorkflowEventSource.Thick:
        case WorkflowEventSource.Notification:
          perSubcategory = true;
          break;
      }
      return perSubcategory;
    }

    /// <summary>
    /// True when any link row for the given work item type names this event's ID; with no such row
    /// the result is false.
    /// </summary>
    private bool gotMatchingSubcategory(string dataSourceName, long subCategory)
    {
      Guard.DoNotVerify<string>(dataSourceName);
      Guard.DoNotVerify<long>(subCategory);
      foreach (IWorkItemTypexWorkflowEvent itemTypexWorkflowEvent in
               ServiceProvider.GetRequiredService<IDataSourceCache>()
                 .GetWorkItemTypexWFEventList(dataSourceName).Where<IWorkItemTypexWorkflowEvent>(
                   (Func<IWorkItemTypexWorkflowEvent, bool>)
                   (e => e.WorkItemTypeID == subCategory)))
      {
        if (itemTypexWorkflowEvent.WorkflowEventID == this.ID)
          return true;
      }
      return false;
    }

    private ExecutionResult execute(
      Meldanix.Core.Session session,
      IEnumerable<IWorkItem> workItems,
      TaskExecutorSettings options,
      IQueue queue,
      TryGetWorkflowEventProperties callback)
    {
      Guard.VerifyArgumentNotNull
        <Meldanix.Core.Session>(
          session, nameof (session), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull
        <IEnumerable<IWorkItem>>(
          workItems, nameof (workItems), (string) null, new object[0]);
      Guard.VerifyArgumentNotNull
        <TaskExecutorSettings>(
          options, nameof (options), (string) null, new object[0]);
      Guard.VerifyArgumentNotFalse(
        workItems.HasItems<IWorkItem>(), "workItems.HasItems()",
        (string) null, new object[0]);
      Guard.DoNotVerify<IQueue>(queue);
      Guard.DoNotVerify<TryGetWorkflowEventProperties>(callback);
      // The result stays None when the event is disabled or no item survives filtering; callers
      // cannot tell these cases apart from the returned value.
      ExecutionResult executionResult = ExecutionResult.None;
      if (this.Disabled)
      {
        WorkflowTrace.GetWorkflowTrace(
            (Meldanix.ISession) session)
          .Write(
            WorkflowTraceLevel.Medium, "Event {0} is disabled",
            this.ToString());
      }
      else
      {
        // For item-dependent sources the list starts empty and is filled by the loop below;
        // otherwise every input item is copied in unchanged.
        List<IWorkItem> source = this.itemDependentEventSubcategories
          ? new List<IWorkItem>()
          : workItems.ToList<IWorkItem>();
        if (this.itemDependentEventSubcategories)
        {
          foreach (IWorkItem workItem in workItems)
          {
            // Documents are checked against a class id stored on the item when one is present;
            // other items are checked against ItemTypeID.
            if (workItem.WorkItemType == WorkItemType.Document)
            {
              // Documents in event category 9 are taken without any link-row check.
              if (this.EventCategory == 9L)
              {
                source.Add(workItem);
              }
              else
              {
                // Example: a document with ItemTypeID 5 and a classID value of "12" is converted
                // to 12 and checked against link rows for type 12; with no classID value, 5 is
                // used. Convert.ToInt64 throws on a value it cannot convert.
                object obj = workItem[(object) "classID"];
                long itemTypeID = obj == null
                  ? workItem.ItemTypeID
                  : Convert.ToInt64(obj);
                if (this.gotMatchingSubcategory(session.DataSourceName, 
                  itemTypeID))
                  source.Add(workItem);
              }
            }
            else if (this.gotMatchingSubcategory(session.DataSourceName, workItem.ItemTypeID))
              source.Add(workItem);
          }
        }
        // Reached when filtering removed every item, for example when no item's type is linked to
        // this event; only a trace is written.
        if (!source.HasItems<IWorkItem>())
        {
          WorkflowTrace.GetWorkflowTrace(
              (Meldanix.ISession) session)
            .Write(
              WorkflowTraceLevel.Medium,
              "Event {0}: No valid Work Items", this.ToString());
        }
        else
        {
          IPropertyBagProvider requiredService =
            ServiceProvider.GetRequiredService<IPropertyBagProvider>();
          // With scoped properties a fresh scoped bag is created. Otherwise this is null, and the
          // session bag is used below.
          IScopedPropertyBag propertyBag = this.UseScopedProperties
            ? requiredService.CreateScopedPropertyBag(
              (Meldanix.ISession) session, PropertyBagCachePolicy.Lazy)
            : (IScopedPropertyBag) null;
          // The callback step runs only when a callback is given and EventProperties has keys;
          // otherwise options keeps its ScopedPropertyBag unchanged.
          if (callback != null && this.EventProperties.Keys.HasItems<string>())
          {
            // Seeded with every key set to null so the callback can fill in values for this event
            // id; keys left null are skipped.
            PropertyBag propertyBag1 = new PropertyBag();
            foreach (string key in this.EventProperties.Keys)
              propertyBag1.Add((object) key, (object) null);
            callback(this.ID, propertyBag1);
            // Set before the task list runs, so task execution sees the same scoped bag that the
            // values are written to.
            options.ScopedPropertyBag = propertyBag;
            IPropertyBag bag = !this.UseScopedProperties
              ? requiredService.GetSessionPropertyBag(
                (Meldanix.ISession) session, PropertyBagCachePolicy.Lazy)
              : (IPropertyBag) propertyBag;
            foreach (DictionaryEntry dictionaryEntry in propertyBag1)
            {
              if (dictionaryEntry.Value != null)
              {
                // This lookup expects each key in the bag to come from EventProperties. A key that
                // the callback adds and EventProperties lacks makes the dictionary indexer throw
                // KeyNotFoundException.
                string workflowPropertyName = this.EventProperties[
                  dictionaryEntry.Key.ToString()].WorkflowPropertyName;
                // A blank target name drops that value without a trace.
                if (!string.IsNullOrWhiteSpace(workflowPropertyName))
                {
                  IWorkflowTrace workflowTrace =
                    WorkflowTrace.GetWorkflowTrace(
                      (Meldanix.ISession) session);
                  this._propertyBagService.SetProperty(
                    bag, workflowTrace, workflowPropertyName,
                    dictionaryEntry.Value);
                }
              }
            }
          }
          // Reading TaskList here throws if the task list id is invalid, before TaskExecutor runs.
          WorkflowTrace.GetWorkflowTrace(
              (Meldanix.ISession) session)
            .Write(WorkflowTraceLevel.Medium,
              "Event {0}: Execute Task List {1}", this.ToString(),
              this.TaskList.ToString());
          // The suspended task out value is discarded; only the execution result is returned.
          executionResult = TaskExecutor.Execute(
            (Meldanix.ISession) session, queue,
            (IEnumerable<IWorkItem>) source,
            this.TaskList, options, out ISuspendedTask _);
        }
      }
      return executionResult;
    }

    /// <summary>
    /// This format is used in every trace and exception message of this class, for example "12
    /// 'Name' Source Repository Category 3".
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} '{1}' Source {2} Category {3}", this.ID,
        this.Name, this.EventSource,
        this.EventCategory);
    }
  }
}
