/*
 * Connects WorkView objects to the workflow engine. It wraps objects as work items, lists and runs
 * the tasks reachable through an object's queues, raises class and filter events, adds objects to
 * and removes them from their class's lifecycles, reads and writes the session workflow property
 * bag, and builds queue-macro SQL. MakeWorkItem is the shared first step, and it marks the object
 * as coming from workflow; the event methods restore that mark afterwards. Class-to-lifecycle
 * associations are cached per session and filtered on every call. Event output comes back to
 * callers through the session property bag.
 */
using static Meldanix.Scanning.Extensions;
using Schema = FenteLor;
namespace Meldanix.WorkView.Core
{
    using System;
    using Guard = Meldanix.Common.Guard;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.WorkView;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Keywords;
    using Meldanix.Types;
    using Meldanix.WorkView.Core.Workflow;
    using Meldanix.WorkView.Fake;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Providers;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Services;
    using Meldanix.Workflow.Tasks;

    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;

    using CoreKeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
    using ServiceProvider = Meldanix.Common.Core.ServiceProvider;
    using ObjectType = Meldanix.WorkView.ObjectType;

    /// <summary>
    /// Some members resolve providers from the ambient ServiceProvider instead of the injected
    /// dependencies, so that container must be configured as well as the constructor arguments.
    /// </summary>
    internal class WorkflowUtility : IWorkflowUtility
    {
        #region Private Members

        /// <summary>
        /// Supplies the queue and property bag providers. It is the only dependency the constructor
        /// checks for null.
        /// </summary>
        private readonly IWorkflowProviderAccess _workflowProviderAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IWorkViewWorkItemFactory _workViewWorkItemFactory;
        /// <summary>
        /// Passed into every AdhocAction that GetTranslatedAdhocTasks builds.
        /// </summary>
        private readonly Meldanix.WorkView.Data.IObjectDataAccess _objectDataAccess;
        private readonly IReportProcessorFactory _reportProcessorFactory;

        #endregion

        #region Constructors

        /// <summary>
        /// A null workflowProviderAccess is rejected at once. A null for any of the other four is
        /// stored as is and fails only when a method first uses it.
        /// </summary>
        internal WorkflowUtility(IWorkflowProviderAccess workflowProviderAccess, IDataObjectHelper dataObjectHelper, IWorkViewWorkItemFactory workViewWorkItemFactory, Meldanix.WorkView.Data.IObjectDataAccess objectDataAccess, IReportProcessorFactory reportProcessorFactory)
        {
            Guard.VerifyArgumentNotNull(workflowProviderAccess, "workflowProviderAccess");
            _workflowProviderAccess = workflowProviderAccess;
            _dataObjectHelper = dataObjectHelper;
            _workViewWorkItemFactory = workViewWorkItemFactory;
            _objectDataAccess = objectDataAccess;
            _reportProcessorFactory = reportProcessorFactory;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Read through _dataObjectHelper on every access rather than captured once.
        /// </summary>
        private ILegacyWorkView LegacyWorkView
        {
            get { return _dataObjectHelper.LegacyWorkView; }
        }

        private Meldanix.WorkView.Services.ISessionStateService SessionStateService
        {
            get { return _dataObjectHelper.ServiceAccess.SessionStateService; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes a null map, so no task-to-queue association is recorded.
        /// </summary>
        public IReadOnlyList<ITaskList> GetAdhocTasks(ISession session, long classID, long objectID)
        {
            return GetAdhocTasks(session, classID, objectID, null);
        }

        /// <summary>
        /// First finds the queues that hold the object, then walks every queue in the session and
        /// keeps only those. The result therefore follows the order of GetQueues, and a holding
        /// queue missing from GetQueues is skipped. qMap.Add throws if GetQueuesForItem reports the
        /// same queue ID twice.
        /// </summary>
        public IReadOnlyList<ITaskList> GetAdhocTasks(ISession session, long classID, long objectID, Dictionary<long, long> mapTaskListIDtoQueueID)
        {
            List<ITaskList> tasks = new();
            IWorkViewWorkItem content = _workViewWorkItemFactory.CreateWorkViewWorkItem(session, classID, objectID);

            // Get all the Queues associated with WorkitemRecord
            var queueProvider = _workflowProviderAccess.QueueProvider;
            ICoreObjectList<IQueue> queues = queueProvider.GetQueuesForItem(session.DataSourceName, content);

            ICoreObjectList<IQueue> allQueues = queueProvider.GetQueues(session);
            var qMap = new Dictionary<long, IQueue>();
            foreach (IQueue qTemp in queues)
            {
                qMap.Add(qTemp.ID, qTemp);
            }

            // Get all the Ad hoc tasks in the Queues currently in scope
            content["OBJECTNAME"] = string.Format("WV Object #{0} from class {1}", objectID, content.BaseClassID);
            content["OBJECTID"] = objectID;

            // for ad hoc queues using GetAdHocUserTasks
            var contentList = new List<IWorkItem>();
            // GetAdHocUserTasks takes a collection, so the single work item is wrapped in a
            // one-element list.
            contentList.Add(content);
            foreach (IQueue queue in allQueues)
            {
                if (qMap.ContainsKey(queue.ID))
                {
                    foreach (ITaskList task in queue.GetAdHocUserTasks(session, contentList))
                    {
                        tasks.Add(task);
                        if (mapTaskListIDtoQueueID != null)
                        {
                            // Dictionary.Add throws if two queues return a task with the same ID.
                            // ExecuteWFAction relies on every returned task having an entry here.
                            mapTaskListIDtoQueueID.Add(task.ID, queue.ID);
                        }
                    }
                }
            }

            return tasks;
        }

        /// <summary>
        /// System tasks are looked up as Filter item type, and a classID of -1 is replaced with 1.
        /// Any other ID, including 0, is passed on unchanged.
        /// </summary>
        public IReadOnlyList<ITaskList> GetSystemTasks(ISession session, long classID)
        {
            var tasks = new List<ITaskList>();
            var taskListProvider = ServiceProvider.GetRequiredService<ITaskListProvider>();

            if (classID == -1)
            {
                tasks.AddRange(taskListProvider.GetSystemTasksForItemType(session, WorkItemType.Filter, 1));
            }
            else
            {
                tasks.AddRange(taskListProvider.GetSystemTasksForItemType(session, WorkItemType.Filter, classID));
            }
            return tasks;
        }

        /// <summary>
        /// Turns tasks into AdhocAction objects. System tasks come first, and only when the class
        /// has ShowSystemTasks set; the ad hoc tasks of each holding queue follow. Unlike
        /// GetAdhocTasks, the queue provider here comes from the ambient ServiceProvider rather
        /// than _workflowProviderAccess.
        /// </summary>
        public ICoreObjectList<IAdhocAction> GetTranslatedAdhocTasks(ISession session, long classID, long objectID, Meldanix.WorkView.Data.IObjectDataAccess objectDataAccess)
        {
            var tasks = new CoreObjectList<IAdhocAction>();
            IWorkViewWorkItem content = _workViewWorkItemFactory.CreateWorkViewWorkItem(session, classID, objectID);

            // Get all the Queues associated with WorkitemRecord
            var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            ICoreObjectList<IQueue> queues = queueProvider.GetQueuesForItem(session.DataSourceName, content);

            ICoreObjectList<IQueue> allQueues = queueProvider.GetQueues(session);
            var qMap = new Dictionary<long, IQueue>();
            foreach (IQueue qTemp in queues)
            {
                qMap.Add(qTemp.ID, qTemp);
            }

            // Get all the Adhoc tasks in the Queues currently in scope
            content["OBJECTNAME"] = string.Format("WV Object #{0} from class {1}", objectID, content.BaseClassID);
            content["OBJECTID"] = objectID;

            // for ad hoc queues using GetAdHocUserTasks
            var contentList = new List<IWorkItem>();
            contentList.Add(content);
            if (_dataObjectHelper.ProviderAccess.ClassProvider.FromID(session, classID).IsAnyFlagSet(ClassFlags.ShowSystemTasks))
            {
                IReadOnlyList<ITaskList> systemTasks = GetSystemTasks(session, classID);
                foreach (ITaskList systemTask in systemTasks)
                {
                    var titem = new Schema.rmaction();
                    // When the display name is null or empty, the localized name is used instead.
                    if (StringUtils.IsNotNullOrEmpty(systemTask.TaskDisplayName))
                    {
                        titem.rmactionname = systemTask.TaskDisplayName;
                    }
                    else
                    {
                        titem.rmactionname = systemTask.NameLocalized;
                    }
                    titem.actiontype = (long)ActionType.Task;
                    // Action IDs are the negated task ID, so task 15 becomes action -15.
                    // ExecuteWFAction negates it back before looking the task up.
                    titem.actionid = 0 - systemTask.ID;
                    titem.largeimagenum = systemTask.LargeImageID;
                    titem.smallimagenum = systemTask.SmallImageID;
                    var act = new AdhocAction(session.DataSourceName, titem, _dataObjectHelper, _objectDataAccess, _reportProcessorFactory);
                    // System tasks belong to no queue, so they get queue ID 0. Ad hoc tasks below
                    // carry the ID of the queue that returned them.
                    act.QueueID = 0;
                    tasks.Add(act);
                }
            }
            foreach (IQueue queue in allQueues)
            {
                if (qMap.ContainsKey(queue.ID))
                {
                    foreach (ITaskList task in queue.GetAdHocUserTasks(session, contentList))
                    {
                        var titem = new Schema.rmaction();
                        if (StringUtils.IsNotNullOrEmpty(task.TaskDisplayName))
                        {
                            titem.rmactionname = task.TaskDisplayName;
                        }
                        else
                        {
                            titem.rmactionname = task.NameLocalized;
                        }
                        titem.actiontype = (long)ActionType.Task;
                        titem.actionid = 0 - task.ID;
                        titem.largeimagenum = task.LargeImageID;
                        titem.smallimagenum = task.SmallImageID;
                        var act = new AdhocAction(session.DataSourceName, titem, _dataObjectHelper, _objectDataAccess, _reportProcessorFactory);
                        act.QueueID = queue.ID;
                        tasks.Add(act);
                    }
                }
            }
            return tasks;
        }

        /// <summary>
        /// The task must be among the class's Filter-type system tasks that Find(taskID) locates.
        /// If it is, it runs against a work item with no object and queue ID 0. Unlike
        /// GetSystemTasks, a classID of -1 is not remapped here.
        /// </summary>
        public IWorkViewSuspendedTask ExecuteWFSystemTaskByID(ISession session, long classID, long objectID, long taskID)
        {
            ISessionDiagnosticsHelper diagHelper = _dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Workflow);
            diagHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () => string.Format("Executing WF System Task #{0} for classID: {1}, objectID: {2}", taskID, classID, objectID));
            var taskProvider = ServiceProvider.GetRequiredService<ITaskListProvider>();
            var taskList = taskProvider.GetSystemTasksForItemType(session, WorkItemType.Filter, classID).Find(taskID);
            if (taskList != null)
            {
                IWorkViewWorkItem wvcontent = MakeWorkItem(session, classID, objectID, null);
                return new WorkViewSuspendedTask(this.executeTaskList(session, taskList, 0, wvcontent));
            }
            // This calls the private overload. A task ID that appears among all WorkView system
            // task IDs but is not visible for this class is reported as missing rights. Any other
            // ID is reported as nonexistent. Both exceptions are logged before they are thrown.
            if (WorkflowEventTaskExists(session, taskID) == true)
            {
                throw diagHelper.LogException(new Exception(string.Format("User does not have rights to system task #{0}.", taskID)), (long)SessionDiagnosticsLogLevel.WorkView.Detailed);
            }
            throw diagHelper.LogException(new Exception(string.Format("Specified system task #{0} does not exist.", taskID)), (long)SessionDiagnosticsLogLevel.WorkView.Detailed);
        }

        public IWorkViewSuspendedTask ExecuteWFAction(ISession session, long classID, long objectID, long actionID)
        {
            // Undoes the negation that GetTranslatedAdhocTasks applied, so action -15 is looked up
            // as task 15. The log line below already shows the positive ID.
            actionID = 0 - actionID;
            _dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Workflow).WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () => string.Format("Executing WF Action #{0} for classID: {1}, objectID: {2}", actionID, classID, objectID));
            // The object is loaded with the LockObject flag and marked as coming from workflow
            // before any task is matched.
            IObject wvObject = _dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, classID, objectID, GetObjectFlags.LockObject);
            wvObject.OriginatesFromWorkflow = true;

            // Get all of the adhoc tasks and store with via what queue they were found.
            var taskLookup = new Dictionary<long, long>();
            // Only ad hoc tasks are searched. An action that came from a system task (queue 0)
            // finds no match here and the method returns null.
            IReadOnlyList<ITaskList> findTasks = GetAdhocTasks(session, classID, objectID, taskLookup);
            foreach (ITaskList task in findTasks)
            {
                if (task.ID == actionID)
                {
                    // This indexer cannot miss, because GetAdhocTasks added an entry for every
                    // task it returned.
                    long queueID = taskLookup[actionID];
                    // An object not in Active status is passed to the task as new.
                    return new WorkViewSuspendedTask(this.executeTaskList(session, task, queueID, wvObject, wvObject.ActiveStatus != ObjectStatus.Active));
                }
            }
            // there was nothing to execute.
            return null;
        }

        /// <summary>
        /// A null object gives a work item with class and object ID 0, and no root-class lookup is
        /// done.
        /// </summary>
        public IWorkViewWorkItem MakeWorkItem(ISession session, IObject wvObject)
        {
            long classID = 0;
            long objectID = 0;
            if (wvObject != null)
            {
                classID = wvObject.ClassID;
                objectID = wvObject.ID;
            }
            return MakeWorkItem(session, classID, objectID, wvObject);
        }

        /// <summary>
        /// This method sets up a WorkView WorkItem.
        /// </summary>
        public IWorkViewWorkItem MakeWorkItem(ISession session, long classID, long objectID, IObject wvObject)
        {
            IDataReader rdr = null;
            // The work item is created from a null reader; all of its values are assigned below.
            IWorkViewWorkItem workItem = _workViewWorkItemFactory.CreateWorkViewWorkItem(session, rdr);
            // Keeps the caller's class ID before it is replaced by the root class ID. For a
            // derived class 12 whose root is 5, this field stays 12 while ClassID becomes 5.
            workItem["classID"] = classID;
            if (classID != 0)
            {
                classID = GetRootClassID(session, classID);
            }
            // Content type 3 is the same wfcontenttype value that the queue macro SQL filters on.
            workItem["wfcontenttype"] = 3;
            workItem["objectName"] = string.Empty;
            workItem.ID = objectID;
            workItem.ClassID = classID;
            workItem.Object = wvObject;
            // BaseClassID runs GetRootClassID again on the already-resolved ID. A class ID of 0
            // skips both lookups.
            workItem.BaseClassID = (classID == 0) ? 0 : GetRootClassID(session, classID);
            if (wvObject != null)
            {
                // Callers that raise events save this flag beforehand and reset it in their
                // finally blocks.
                wvObject.OriginatesFromWorkflow = true;
            }

            return workItem;
        }

        /// <summary>
        /// Maps Class to the Class event source and Filter to FilterCategory, then asks the legacy
        /// module whether an event is configured. The AnyEvent starting value is always overwritten
        /// or the method throws.
        /// </summary>
        public bool WorkflowEventTaskExists(ISession session, ObjectType objType, EventType eventType, long ID)
        {
            WorkflowEventSource sourceCategory = WorkflowEventSource.AnyEvent;
            if (objType == ObjectType.Class)
            {
                sourceCategory = WorkflowEventSource.Class;
            }
            else if (objType == ObjectType.Filter)
            {
                sourceCategory = WorkflowEventSource.FilterCategory;
            }
            else
            {
                throw new Exception("There is no handling for WF events caused by WV items other than Classes or Filters");
            }
            return _dataObjectHelper.LegacyWorkView.WorkflowModule_IsThereWFEventForItem(session, (long)sourceCategory, (long)eventType, ID);
        }

        /// <summary>
        /// Only class events are supported; Filter throws NotImplementedException and every other
        /// type throws a plain Exception, both logged. The event is looked up for the object's
        /// class ID, and every SuspendedTaskType is allowed to suspend.
        /// </summary>
        public ExecutionResult ExecuteWorkflowEvent(ISession session, ObjectType objType, EventType eventType, IObject wvObject, bool isNewObject, object eventParameter = null)
        {
            ISessionDiagnosticsHelper diagHelper = _dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Workflow);

            WorkflowEventSource sourceCategory = WorkflowEventSource.AnyEvent;
            if (objType == ObjectType.Class)
            {
                sourceCategory = WorkflowEventSource.Class;
            }
            else if (objType == ObjectType.Filter)
            {
                throw diagHelper.LogException(new NotImplementedException("This ExecuteWorkflowEvent does not support filter-based events"), (long)SessionDiagnosticsLogLevel.WorkView.Detailed);
            }
            else
            {
                throw diagHelper.LogException(new Exception("There is no handling for WF events caused by WV items other than Classes or Filters"), (long)SessionDiagnosticsLogLevel.WorkView.Detailed);
            }

            // Because of the short-circuit, the existence query runs only when logging is at
            // Detailed level or above, so it costs nothing otherwise.
            if (diagHelper.LoggingLevel >= (long)SessionDiagnosticsLogLevel.WorkView.Detailed && _dataObjectHelper.LegacyWorkView.WorkflowModule_IsThereWFEventForItem(session, (long)sourceCategory, (long)eventType, wvObject.ClassID))
            {
                diagHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () => string.Format("Executing ExecuteWorkflowEvent {0}, objectType {1} for classID: {2}, objectID: {3}", eventType.ToString(), objType.ToString(), wvObject.ClassID, wvObject.ID));
            }

            // The flag's prior value is saved because MakeWorkItem sets it to true. The finally
            // block resets it to false only when it was false before, so a caller's existing true
            // value survives.
            bool originatesFromWF = false;
            if (wvObject != null)
            {
                originatesFromWF = wvObject.OriginatesFromWorkflow;
            }
            try
            {
                IWorkViewWorkItem wvworkitem = MakeWorkItem(session, wvObject);
                wvworkitem.IsNewObject = isNewObject;
                wvworkitem.ExecutingEvent = eventType;
                wvworkitem.ContextIsEvent = true;
                wvworkitem.EventParameterObject = eventParameter;
                // The event name is stored in the session property bag before execution so the
                // running tasks can read it.
                SetWFProperty(session, WorkflowPropertyNamesForWorkView.WorkviewObjectEventName, eventType.ToString());
                var settings = new TaskExecutorSettings();
                settings.AllowedSuspendedTaskTypes = Enum.GetValues(typeof(SuspendedTaskType)).Cast<SuspendedTaskType>();
                var results = _dataObjectHelper.LegacyWorkView.WorkflowModule_ExecuteSystemEventForSourceCategoryAndID(session, wvworkitem, settings, (long)sourceCategory, (long)eventType, wvObject.ClassID);
                if (results.Count > 0)
                {
                    // Only the first result is returned. No results gives NoTaskListForEvent,
                    // which ExecuteWorkflowEventForResults checks for.
                    return results.ToArray()[0];
                }
                else
                {
                    return ExecutionResult.NoTaskListForEvent;
                }
            }
            finally
            {
                if (wvObject != null)
                {
                    if (originatesFromWF == false)
                    {
                        wvObject.OriginatesFromWorkflow = false;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ExecuteWorkflowEvent, this accepts both Class and Filter. It looks the event up
        /// by the explicit itemTypeID rather than the object's class, and wvObject may be null; the
        /// log line substitutes 0 in that case.
        /// </summary>
        public ExecutionResult ExecuteSystemEventForTypeCategoryAndID(ISession session, ObjectType objType, EventType eventType, long itemTypeID, IObject wvObject, bool isNewObject, object eventParameter = null)
        {
            ISessionDiagnosticsHelper diagHelper = _dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Workflow);

            WorkflowEventSource sourceCategory;
            if (objType == ObjectType.Class)
            {
                sourceCategory = WorkflowEventSource.Class;
            }
            else if (objType == ObjectType.Filter)
            {
                sourceCategory = WorkflowEventSource.FilterCategory;
            }
            else
            {
                throw diagHelper.LogException(new Exception("There is no handling for WF events caused by WV items other than Classes or Filters"), (long)SessionDiagnosticsLogLevel.WorkView.Detailed);
            }

            if (diagHelper.LoggingLevel >= (long)SessionDiagnosticsLogLevel.WorkView.Detailed && _dataObjectHelper.LegacyWorkView.WorkflowModule_IsThereWFEventForItem(session, (long)sourceCategory, (long)eventType, itemTypeID))
            {
                diagHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () => string.Format("Executing ExecuteWorkflowEvent(Category) {0}, objectType {1} for classID: {2}, objectID: {3}", eventType.ToString(), objType.ToString(), wvObject == null ? 0 : wvObject.ClassID, wvObject == null ? 0 : wvObject.ID));
            }

            bool originatesFromWF = false;
            if (wvObject != null)
            {
                originatesFromWF = wvObject.OriginatesFromWorkflow;
            }
            try
            {
                // The cast to the concrete WorkViewWorkItem throws InvalidCastException if the
                // factory returns another IWorkViewWorkItem implementation.
                WorkViewWorkItem wvworkitem = (WorkViewWorkItem)MakeWorkItem(session, wvObject);
                wvworkitem.IsNewObject = isNewObject;
                wvworkitem.ExecutingEvent = eventType;
                wvworkitem.ContextIsEvent = true;
                wvworkitem.EventParameterObject = eventParameter;
                SetWFProperty(session, WorkflowPropertyNamesForWorkView.WorkviewObjectEventName, eventType.ToString());
                // The settings are left at their defaults, unlike ExecuteWorkflowEvent, which
                // explicitly allows every suspended task type.
                var results = _dataObjectHelper.LegacyWorkView.WorkflowModule_ExecuteSystemEventForSourceCategoryAndID(session, wvworkitem, new TaskExecutorSettings(), (long)sourceCategory, (long)eventType, itemTypeID);
                if (results.Count > 0)
                {
                    return results.ToArray()[0];
                }
                else
                {
                    // No results gives ExecutionResult.None here, whereas ExecuteWorkflowEvent
                    // returns NoTaskListForEvent.
                    return ExecutionResult.None;
                }
            }
            finally
            {
                if (wvObject != null)
                {
                    if (originatesFromWF == false)
                    {
                        wvObject.OriginatesFromWorkflow = false;
                    }
                }
            }
        }

        /// <summary>
        /// Executes a WF Event, but returns a string result from a specified queries query.
        /// </summary>
        /// <returns>string result</returns>
        public string ExecuteWorkflowEventForResults(ISession session, ObjectType objType, EventType eventType, IObject wvObject, bool isNewObject)
        {
            string propertyName = WorkflowPropertyNamesForWorkView.MessagePropertyName;
            // The bag is fetched with UpdateCacheImmediately, unlike the other property methods,
            // which accept a cached value.
            IPropertyBag sessionProperties = _workflowProviderAccess.PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.UpdateCacheImmediately);
            // Clearing the property first keeps a value from an earlier call from being returned
            // as this event's result. A CR LF pair is also stored under "__CrLf".
            sessionProperties.Set(propertyName, string.Empty);
            sessionProperties.Set("__CrLf", "\r\n");
            if (this.ExecuteWorkflowEvent(session, objType, eventType, wvObject, isNewObject) == ExecutionResult.NoTaskListForEvent)
            {
                return null;
            }

            object o = null;
            // Refresh is needed to pick up values the tasks wrote during execution rather than the
            // bag's state from before the event.
            sessionProperties.Refresh();
            sessionProperties.TryGetValue(propertyName, out o);
            _dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Workflow).WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Minimal, () => string.Format("ExecuteWorkflowEventForResults {1} result: \"{0}\"", o == null ? string.Empty : o.ToString(), eventType.ToString()));
            if (o != null)
            {
                return o.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads from the cached session bag. It never returns null: a missing or null value comes
        /// back as an empty string.
        /// </summary>
        public string GetWFProperty(ISession session, string propertyName)
        {
            var bag = _workflowProviderAccess.PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReturnCachedValue);

            object o = null;
            bag.TryGetValue(propertyName, out o);
            if (o != null)
            {
                return o.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Splits the property on commas and skips empty pieces. For example, "12,,34" gives [12,
        /// 34], and an unset property gives an empty list. A piece that is not a number throws
        /// FormatException from Convert.ToInt64.
        /// </summary>
        public List<long> GetWFPropertyAsIDList(ISession session, string propertyName)
        {
            string[] numsAsStrings = GetWFProperty(session, propertyName).Split(',');
            List<long> idList = new List<long>();
            foreach (string item in numsAsStrings)
            {
                if (item.Length > 0)
                {
                    idList.Add(Convert.ToInt64(item));
                }
            }
            return idList;
        }

        /// <summary>
        /// Writes through the cached session bag, the same one GetWFProperty reads.
        /// </summary>
        public void SetWFProperty(ISession session, string propertyName, string value)
        {
            _workflowProviderAccess.PropertyBagProvider.GetSessionPropertyBag(
                session,
                PropertyBagCachePolicy.ReturnCachedValue).Set(propertyName, value);
        }

        /// <summary>
        /// The bag itself is returned as the dictionary; no copy is made here.
        /// </summary>
        public IDictionary<string, object> GetWorkflowPropertiesAsDictionary(ISession session)
        {
            return _workflowProviderAccess.PropertyBagProvider.GetSessionPropertyBag(
                session,
                PropertyBagCachePolicy.ReturnCachedValue);
        }

        /// <summary>
        /// Same lookup and empty-string fallback as GetWFProperty, on the same cached bag.
        /// </summary>
        public string GetWorkflowSessionUserProperty(ISession session, string propertyName)
        {
            var bag = _workflowProviderAccess.PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReturnCachedValue);

            object o = null;
            bag.TryGetValue(propertyName, out o);
            if (o != null)
            {
                return o.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A null bag or a missing value both give an empty string.
        /// </summary>
        public static string GetPropertyAsString(IPropertyBag properties, string propertyName)
        {
            object o = null;
            if (properties != null)
            {
                properties.TryGetValue(propertyName, out o);
            }
            if (o != null)
            {
                return o.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a fresh work item from the object, marks whether the object is new, then runs the
        /// task list through the overload below.
        /// </summary>
        private ISuspendedTask executeTaskList(ISession session, ITaskList taskList, long queueid, IObject wvObject, bool isNewObject)
        {
            IWorkViewWorkItem wvcontent = MakeWorkItem(session, wvObject);
            wvcontent.IsNewObject = isNewObject;
            return this.executeTaskList(session, taskList, queueid, wvcontent);
        }

        private ISuspendedTask executeTaskList(ISession session, ITaskList taskList, long queueid, IWorkViewWorkItem item)
        {
            // Looks up the queue by data source and ID; system tasks arrive here with queue ID 0.
            // The task list runs on a single work item and every SuspendedTaskType is allowed.
            IQueue curQueue = _workflowProviderAccess.QueueProvider.GetQueue(session.DataSourceName, queueid);
            return taskList.Execute(session, curQueue, item.AsEnumerable<IWorkViewWorkItem>(), Enum.GetValues(typeof(SuspendedTaskType)).Cast<SuspendedTaskType>());
        }

        /// <summary>
        /// Matches names case-insensitively and returns the first match, or null when none matches.
        /// </summary>
        private IQueue findQueueByName(ICoreObjectList<IQueue> queues, string queueName)
        {
            foreach (IQueue queue in queues)
            {
                if (string.Compare(queue.Name, queueName, true) == 0)
                {
                    return queue;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Wraps a workflow suspended task for callers of IWorkflowUtility. The wrapped value is
        /// stored as given, including null.
        /// </summary>
        public class WorkViewSuspendedTask : IWorkViewSuspendedTask
        {
            private ISuspendedTask _wfSuspendedTask;
            public WorkViewSuspendedTask(ISuspendedTask wfSuspendedTask)
            {
                _wfSuspendedTask = wfSuspendedTask;
            }

            public ISuspendedTask SuspendedTask
            {
                get { return _wfSuspendedTask; }
            }
        }

        /// <summary>
        /// Resolves ILegacyWorkView from the ambient ServiceProvider rather than _dataObjectHelper,
        /// because a static member has no instance dependencies.
        /// </summary>
        public static List<IWorkItem> GetWorkItemCollectionForWorkflow(ISession session, IWorkItem source, object collectionInfo)
        {
            return ServiceProvider.GetRequiredService<ILegacyWorkView>().WorkflowUtility_GetWorkItemCollectionForWorkflow(session, source, collectionInfo);
        }

        /// <summary>
        /// The explicit interface member just forwards to the static method above.
        /// </summary>
        List<IWorkItem> IWorkflowUtility.GetWorkItemCollectionForWorkflow(ISession session, IWorkItem source, object collectionInfo)
        {
            return GetWorkItemCollectionForWorkflow(session, source, collectionInfo);
        }

        /// <summary>
        /// Resolves the lifecycle by case-insensitive name and the class to its root, then returns
        /// one of three SQL forms. With no queue or "*", it selects every item of the class in the
        /// lifecycle. For a named queue it selects by queue ID, unless the queue is load-balanced
        /// and useLoadBalancing is set. Only IDs are formatted into the SQL. For example, lifecycle
        /// 4 and root class 9 give "... wfcontenttype=3 AND lcnum=4 AND contentclassnum=9".
        /// </summary>
        public string GetSQLForWorkflowQueueMacro(
            ISession session,
            long classID,
            string lifecyclename,
            string queuename,
            IFilterQuery filterQuery,
            bool useLoadBalancing)
        {
            ILifeCycle lifecycle = null;
            var masterlc = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycles(session);
            foreach (ILifeCycle lc in masterlc)
            {
                if (string.Compare(lc.Name, lifecyclename, true) == 0)
                {
                    lifecycle = lc;
                    break;
                }
            }
            if (lifecycle == null)
            {
                // An unknown lifecycle name throws ApplicationException, and so does an unknown
                // queue name below.
                throw new ApplicationException("Lifecyle specified in macro not found: " + lifecyclename + ".");
            }
            classID = GetRootClassID(session, classID);

            if (string.IsNullOrEmpty(queuename) || queuename == "*")
            {
                return string.Format("SELECT contentnum FROM dranerel.workitemlc where wfcontenttype=3 AND lcnum={0} AND contentclassnum={1}", lifecycle.ID, classID);
            }
            else
            {
                IQueue queue = lifecycle.GetQueues(session).Find(queuename);

                if (queue == null)
                {
                    throw new ApplicationException("Queue specified in macro not found: " + queuename + ".");
                }

                QueueQueryListType query = QueueQueryListType.None;

                if (queue.IsLoadBalanced && useLoadBalancing)
                {
                    // Load-balanced results must not be reused, so the filter query is marked
                    // non-cacheable. filterQuery is used only on this path, so a null passed in
                    // fails only here.
                    filterQuery.IsCacheable = false;
                    query = QueueQueryListType.LoadBalance;
                }

                if (query == QueueQueryListType.None)
                {
                    return string.Format("SELECT contentnum FROM dranerel.workitemlc where wfcontenttype=3 AND statenum={0} AND contentclassnum={1}", queue.ID, classID);
                }

                string specialSQL = _dataObjectHelper.LegacyWorkView.WorkviewWorkItemQuery_GetSQLForObjectIDsInWFQueue(session, queue);

                // Everything from the first "Order By" (case-insensitive) onward is cut off. A
                // match at position 0 or no match leaves the SQL unchanged.
                int posOfOrdering = specialSQL.IndexOf("Order By", StringComparison.InvariantCultureIgnoreCase);
                if (posOfOrdering > 0)
                {
                    specialSQL = specialSQL.Substring(0, posOfOrdering);
                }

                return specialSQL;
            }
        }

        public IEnumerable<ILifeCycle> GetLifeCyclesForClass(ISession session, long classID, GetLifeCycleMode getLifeCycleMode = GetLifeCycleMode.All)
        {
            return GetClassLifeCycles(session, classID, getLifeCycleMode).Values;
        }

        /// <summary>
        /// True when the class has any associated lifecycle in All mode. This member is not part of
        /// IWorkflowUtility.
        /// </summary>
        public bool ClassAddsToLifeCycles(ISession session, long classID)
        {
            // we don't really care about the mode here since we'll be checking both ways anyway.
            return GetClassLifeCycles(session, classID, GetLifeCycleMode.All).Count > 0;
        }

        /// <summary>
        /// Keeps a per-session cache that maps a class ID to its lifecycle associations, stored
        /// under CacheKey_WVmapClassIDToWFLifeCycles. The cache holds unfiltered associations, and
        /// the mode filter is applied on every call. This method only adds to the cache and never
        /// refreshes an entry.
        /// </summary>
        private IDictionary<long, ILifeCycle> GetClassLifeCycles(ISession session, long classID, GetLifeCycleMode getLifeCycleMode)
        {
            object dictAsObject = null;
            ILegacyWorkView lwv = _dataObjectHelper.LegacyWorkView;
            IDictionary<long, IReadOnlyDictionary<ILifeCycle, LifeCycleAssociatedItemType>> lookup = null;
            IReadOnlyDictionary<ILifeCycle, LifeCycleAssociatedItemType> associatedLCs = null;

            if (_dataObjectHelper.ServiceAccess.SessionStateService.TryGetItem(session, lwv.CacheKey_WVmapClassIDToWFLifeCycles, out dictAsObject) == false)
            {
                lookup = new Dictionary<long, IReadOnlyDictionary<ILifeCycle, LifeCycleAssociatedItemType>>();
                // The empty dictionary is registered before it is filled, and later classes are
                // added to that same instance.
                _dataObjectHelper.ServiceAccess.SessionStateService.AddItem(session, lwv.CacheKey_WVmapClassIDToWFLifeCycles, lookup);
            }
            else
            {
                lookup = dictAsObject as Dictionary<long, IReadOnlyDictionary<ILifeCycle, LifeCycleAssociatedItemType>>;
            }

            if (lookup.TryGetValue(classID, out associatedLCs) == false)
            {
                associatedLCs = lwv.WorkflowModule_GetLifeCyclesForWorkItemTypeWithAssociations(session, classID);
                lookup.Add(classID, associatedLCs);
            }

            Dictionary<long, ILifeCycle> toReturn = new Dictionary<long, ILifeCycle>();
            foreach (var item in associatedLCs)
            {
                bool delayOption = item.Value.DelayAddingToLifeCycleUntilSave;
                // Suppose lifecycle A has DelayAddingToLifeCycleUntilSave true and B has it false.
                // Then All gives {A, B}, DeferredAdd gives {A} and AddOnCreate gives {B}. Entries
                // are keyed by lifecycle ID, so two entries with one ID collapse to the last.
                if (getLifeCycleMode == GetLifeCycleMode.All)
                {
                    toReturn[item.Key.ID] = item.Key;
                }
                else if (getLifeCycleMode == GetLifeCycleMode.DeferredAdd && delayOption)
                {
                    toReturn[item.Key.ID] = item.Key;
                }
                else if (getLifeCycleMode == GetLifeCycleMode.AddOnCreate && !delayOption)
                {
                    toReturn[item.Key.ID] = item.Key;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// This method is used to add a WorkViewObject to the lifecycles that its doctype is configured for.
        /// </summary>
        public bool AddToConfiguredLifeCycles(ISession session, long classID, long objectID, GetLifeCycleMode getLifeCycleMode = GetLifeCycleMode.AddOnCreate, bool checkExistsFirst = false)
        {
            var lifecyclesToAddTo = GetClassLifeCycles(session, classID, getLifeCycleMode).Values;

            bool addedAnything = false;
            if (lifecyclesToAddTo.Count() > 0)
            {
                var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
                IWorkViewWorkItem content = null;
                foreach (ILifeCycle lifeCycle in lifecyclesToAddTo)
                {
                    if (content == null)
                    {
                        content = MakeWorkItem(session, classID, objectID, null);
                    }
                    // With checkExistsFirst false, the item is added without checking whether it
                    // is already in the lifecycle.
                    if (!checkExistsFirst || !lifeCycle.ContainsWorkItem(session.DataSourceName, content))
                    {
                        workflowService.AddWorkItemToLifeCycle(session, content, lifeCycle, null);
                    }
                }
                addedAnything = true;
            }
            return addedAnything;
        }

        /// <summary>
        /// The lifecycle must be among the class's associations in All mode, otherwise this throws.
        /// It returns true only when an add was made, and false when checkExistsFirst finds the
        /// item already present.
        /// </summary>
        public bool AddToSpecifiedLifeCycles(ISession session, long lifecycleID, long classID, long objectID, bool checkExistsFirst = false)
        {
            ILifeCycle lifeCycleToAddTo;
            if (GetClassLifeCycles(session, classID, GetLifeCycleMode.All).TryGetValue(lifecycleID, out lifeCycleToAddTo) == false)
            {
                throw new Exception(string.Format("Lifecycle #{0} does not exist or permission denied for current user.", lifecycleID));
            }

            IWorkViewWorkItem content = MakeWorkItem(session, classID, objectID, null);
            if (!checkExistsFirst || !lifeCycleToAddTo.ContainsWorkItem(session.DataSourceName, content))
            {
                ServiceProvider.GetRequiredService<IWorkflowService>().AddWorkItemToLifeCycle(session, content, lifeCycleToAddTo, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks every associated lifecycle regardless of delay option and removes the item only
        /// where it is present. It returns true whenever the class has any associated lifecycle,
        /// even if nothing was removed.
        /// </summary>
        public bool RemoveFromConfiguredLifeCycles(ISession session, long classID, long objectID)
        {
            var lifecyclesToRemoveFrom = GetClassLifeCycles(session, classID, GetLifeCycleMode.All).Values;

            bool removedAnything = false;
            if (lifecyclesToRemoveFrom.Count() > 0)
            {
                IWorkViewWorkItem content = null;
                foreach (ILifeCycle lifeCycle in lifecyclesToRemoveFrom)
                {
                    if (content == null)
                    {
                        content = MakeWorkItem(session, classID, objectID, null);
                    }
                    if (lifeCycle.ContainsWorkItem(session.DataSourceName, content))
                    {
                        _dataObjectHelper.LegacyWorkView.WorkflowModule_RemoveDocumentFromLifeCycle(session, content, lifeCycle);
                    }
                }
                removedAnything = true;
            }
            return removedAnything;
        }

        #region Created from WVObject

        /// <summary>
        /// Loads through the class when the class has no component classes, the ID is zero or
        /// negative, the class is external, or it has no extension classes; otherwise it loads by
        /// object ID alone. Both paths use LockObject, and a found object is marked as coming from
        /// workflow.
        /// </summary>
        public IObject GetObjectFromWorkItem(ISession session, long contentclassnum, long objectId)
        {
            IClass rootClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, contentclassnum);
            IObject obj = null;
            if (rootClass.ComponentClasses.Count == 0 || (objectId <= 0) || rootClass.IsExternal || rootClass.GetExtensionClasses(session).Count == 0)
            {
                obj = _dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, rootClass, objectId, GetObjectFlags.LockObject);
            }
            else
            {
                obj = _dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, objectId, GetObjectFlags.LockObject);
            }
            if (obj != null)
            {
                obj.OriginatesFromWorkflow = true;
            }

            return obj;
        }

        public IObject GetObjectFromWorkItem(ISession session, long contentclassnum, string compositeKey)
        {
            IClass lClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, contentclassnum);
            // Unlike the ID overload, no LockObject flag is passed for a composite-key lookup.
            IObject obj = _dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, lClass, compositeKey);
            if (obj != null)
            {
                obj.OriginatesFromWorkflow = true;
            }
            return obj;
        }

        /// <summary>
        /// Given a derived class ID, will return the topmost (root) class for that class inheritance
        /// </summary>
        public long GetRootClassID(ISession session, long classID)
        {
            IClass lClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, classID);
            if ((lClass != null) && (lClass.ComponentClasses.Count > 0))
            {
                foreach (IClass derivedClass in lClass.ComponentClasses)
                {
                    if (derivedClass.ExtendsClassID == 0)
                    {
                        classID = derivedClass.ID;
                        break;
                    }
                }
            }
            return classID;
        }

        /// <summary>
        /// Same mapping as WorkflowEventTaskExists, but any type other than Class or Filter returns
        /// false instead of throwing.
        /// </summary>
        public bool IsThereWFEventForItem(ISession session, ObjectType itemType, EventType eventType, long ItemTypeID)
        {
            WorkflowEventSource sourceCategory = WorkflowEventSource.AnyEvent;
            if (itemType == ObjectType.Class)
            {
                sourceCategory = WorkflowEventSource.Class;
            }
            else if (itemType == ObjectType.Filter)
            {
                sourceCategory = WorkflowEventSource.FilterCategory;
            }
            else
            {
                return false;
            }
            return _dataObjectHelper.LegacyWorkView.WorkflowModule_IsThereWFEventForItem(session, (long)sourceCategory, (long)eventType, ItemTypeID);
        }

        private List<long> GetAllSystemTaskIDsForWorkview(ISession session)
        {
            return _dataObjectHelper.LegacyWorkView.WorkflowUtility_GetAllSystemTaskIDsForWorkview(session);
        }

        /// <summary>
        /// Fetches the full list of WorkView system task IDs on every call and checks whether
        /// taskID is in it.
        /// </summary>
        private bool WorkflowEventTaskExists(ISession session, long taskID)
        {
            return GetAllSystemTaskIDsForWorkview(session).Contains(taskID);
        }

        /// <summary>
        /// Returns a one-element list holding a single standalone keyword record. For a doc type
        /// association or an attribute key type mapping, each keyword value the mapping produces
        /// from the object is added to that record. Any other mapping type, or a mapping ID that is
        /// not found, leaves the record empty.
        /// </summary>
        public ICoreObjectList<IKeywordRecord> GetKeywordsFromWVObject(ISession session, IWorkItem content, long mappingTypeAsLong, long mapID)
        {
            // Create the keyword array to hold the keywords from the library
            var keywordRecord = CoreKeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session);

            var keywordRecordList = new CoreObjectList<IKeywordRecord>();
            keywordRecordList.Add(keywordRecord);

            // The long is cast to int before the enum. In an unchecked context that keeps only the
            // low 32 bits.
            var mappingType = (RepositoryItemType)(int)mappingTypeAsLong;
            if (mappingType == RepositoryItemType.DocTypeAssociation)
            {
                IDocTypeAssociation dta = _dataObjectHelper.ProviderAccess.DocTypeAssociationProvider.FromID(session.DataSourceName, mapID);
                if (dta != null)
                {
                    // The object is reloaded from the work item's class and ID, with a lock,
                    // before keyword data is produced.
                    foreach (EFormData efd in dta.CreateDocKeywordData(session, GetObjectFromWorkItem(session, content.ClassID, content.ID)))
                    {
                        try
                        {
                            var kwt = _dataObjectHelper.CoreProviderAccess.KeywordTypeProvider.GetKeywordType(session.DataSourceName, efd.ID);
                            var kw = _dataObjectHelper.LegacyWorkView.KeywordType_CreateKeyword(session, kwt);
                            kw.SetLocalizedString(efd.Value);
                            keywordRecord.AddKeyword(kw);
                        }
                        catch (Exception ex)
                        {
                            // A failure on one keyword is logged and skipped, so the remaining
                            // keywords are still added.
                            WorkViewUtilities.LogAndIgnoreException(ex);
                        }
                    }
                }
            }
            else if (mappingType == RepositoryItemType.AttributeKeyTypeMapping)
            {
                IAttributeKeyTypeMap mapping = _dataObjectHelper.ProviderAccess.AttributeKeyTypeMapProvider.FromID(session.DataSourceName, mapID);
                if (mapping != null)
                {
                    foreach (EFormData efd in mapping.CreateDocKeywordData(session, GetObjectFromWorkItem(session, content.ClassID, content.ID)))
                    {
                        try
                        {
                            var kwt = _dataObjectHelper.CoreProviderAccess.KeywordTypeProvider.GetKeywordType(session.DataSourceName, efd.ID);
                            var kw = _dataObjectHelper.LegacyWorkView.KeywordType_CreateKeyword(session, kwt);
                            kw.SetLocalizedString(efd.Value);
                            keywordRecord.AddKeyword(kw as Meldanix.Common.Core.Keywords.Keyword);
                        }
                        catch (Exception ex)
                        {
                            WorkViewUtilities.LogAndIgnoreException(ex);
                        }
                    }
                }
            }
            return keywordRecordList;
        }

        /// <summary>
        /// This method modifies the document property where we set the document file to use in viewing.
        /// </summary>
        public void SetDocumentAttribute(ISession session, IObject obj, string docAttrAddress, long documentID)
        {
            StoreObjectOptions options = StoreObjectOptions.SetModifiedWhen | StoreObjectOptions.SetModifiedBy | StoreObjectOptions.ModifyObjectFromWF;
            // Changes go into the list that Clone() returns, and that whole list is passed to
            // UpdateObject.
            IAttributeValueList newAttributeValues = obj.AttributeValues.Clone();
            IAttributeValue av = newAttributeValues.FindBy("_" + docAttrAddress);
            if (av == null)
            {
                IAttribute attr = obj.Class.Attributes.Find(Convert.ToInt64(docAttrAddress));
                if (attr == null)
                {
                    string errorMsg = string.Format("Attribute \"{0}\" not found for class \"{1}\"", docAttrAddress, obj.Class.Name);
                    // A missing attribute is reported through Guard.VerifyArgumentNotNull, with
                    // the message text passed in place of the argument name.
                    Guard.VerifyArgumentNotNull(attr, errorMsg);
                }
                av = AttributeValue.CreateAttributeValue(session, attr, documentID);
                newAttributeValues.Add(av);
            }
            else
            {
                av.Value = documentID.ToString();
            }
            // The options record the modification time and user and mark the change as made from
            // workflow.
            _dataObjectHelper.ServiceAccess.ObjectService.UpdateObject(session, obj.Class, obj, newAttributeValues, options);
        }
        #endregion
    }
}
