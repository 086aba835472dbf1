/*
 * Puts work items into life cycles, checks where they sit, removes or purges them, and serves
 * per-user queue and window-title settings. Every public operation takes a session or data source
 * name and hands storage to the injected data-access and provider objects. It keeps two parallel
 * paths: unity life cycles, keyed by item ID, class ID and work item type, and legacy life cycles,
 * which accept only stored documents keyed by ID. Adding finds a target queue (an explicit queue,
 * the life cycle's initial queue, or the item type's initial queues) and passes the item to it.
 * Removal runs in a fixed order: child and last-owner bookkeeping while the item is still in its
 * unity life cycles, then database deletion, then exit scripts, exit logs, life cycle events and
 * load-balancing logs, but only when life cycle rows were actually deleted.
 */
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WFLogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// To support the core workflow behaviour using the Sdk
    /// </summary>
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWorkflowService))]
    internal class WorkflowService : IWorkflowService
    {
        private readonly IPropertyBagProvider _propertyBagProvider;
        /// <summary>
        /// Unity and legacy life cycles live in separate stores, so most queries and deletes below
        /// run once per store. The unity side is keyed by item ID, class ID and type, and the
        /// legacy side by item ID alone.
        /// </summary>
        private readonly IUnityWorkItemDataAccess _unityWorkItemDataAccess;
        private readonly ILegacyWorkItemDataAccess _legacyWorkItemDataAccess;
        private readonly IWorkItemMetaService _workItemMetaService;
        private readonly IWorkflowTraceProvider _workflowTraceProvider;
        private readonly ISessionCache _sessionCache;
        private readonly IQueueProvider _queueProvider;
        private readonly IQueueDataAccess _queueDataAccess;
        private readonly IWindowTitleProvider _windowTitleProvider;
        /// <summary>
        /// Resolved through the global service provider on first use rather than injected, so
        /// construction does not depend on the child work item service being buildable yet.
        /// </summary>
        private readonly Lazy<IChildWorkItemService> _childWIService;
        private readonly IApprovalsDataAccess _approvalsDataAccess;
        private readonly IWorkItemPersistentPropertyBagDataAccess _wrkItemPersPropBagDataAccess;
        private readonly IPermissionService _permissionService;
        private readonly ILogDataAccess _wfLogsDataAccess;
        private readonly IWorkItemService _wrkItemService;

        /// <param name="propertyBagProvider">shared component (WorkflowService.Interface) implementation to support "Persistent Properties"</param>
        /// <param name="unityWorkItemDataAccess">To support queries against the database</param>
        /// <param name="legacyWorkItemDataAccess">To support queries against the database</param>
        /// <param name="workItemMetaService">To support business logic.  Will a Unity or non-unity life cycle be used?</param>
        /// <param name="workflowTraceProvider">Used to keep track of what the ECM Server is doing</param>
        /// <param name="sessionCache">To support queue list and queue data retrieval against a provided session</param>
        /// <param name="queueProvider">To support what queues are available and to be able to retrieve queues from prepared lists</param>
        /// <param name="queueDataAccess">To support queue list changes</param>
        /// <param name="windowTitleProvider">To provide window titles</param>
        /// <param name="approvalsDataAccess">To support queries against the database</param>
        /// <param name="wrkItemPersPropBagDataAccess">To support database access for Life cycle properties</param>
        /// <param name="permissionService">To technically determine if the provided session has the right to do these operations</param>
        /// <param name="wfLogsDataAccess">To support database access for Workflow logs</param>
        public WorkflowService(IPropertyBagProvider propertyBagProvider, IUnityWorkItemDataAccess unityWorkItemDataAccess, ILegacyWorkItemDataAccess legacyWorkItemDataAccess, IWorkItemMetaService workItemMetaService, IWorkflowTraceProvider workflowTraceProvider, ISessionCache sessionCache, IQueueProvider queueProvider, IQueueDataAccess queueDataAccess, IWindowTitleProvider windowTitleProvider, IApprovalsDataAccess approvalsDataAccess, IWorkItemPersistentPropertyBagDataAccess wrkItemPersPropBagDataAccess, IPermissionService permissionService, ILogDataAccess wfLogsDataAccess, IWorkItemService wrkItemService)
        {
            // All fourteen injected dependencies are checked before any field is assigned, so a
            // bad argument throws before an instance exists. The methods below do not re-check
            // these fields for null.
            Guard.VerifyArgumentNotNull(propertyBagProvider, nameof(propertyBagProvider));
            Guard.VerifyArgumentNotNull(unityWorkItemDataAccess, nameof(unityWorkItemDataAccess));
            Guard.VerifyArgumentNotNull(legacyWorkItemDataAccess, nameof(legacyWorkItemDataAccess));
            Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));
            Guard.VerifyArgumentNotNull(workflowTraceProvider, nameof(workflowTraceProvider));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(queueDataAccess, nameof(queueDataAccess));
            Guard.VerifyArgumentNotNull(windowTitleProvider, nameof(windowTitleProvider));
            Guard.VerifyArgumentNotNull(approvalsDataAccess, nameof(approvalsDataAccess));
            Guard.VerifyArgumentNotNull(wrkItemPersPropBagDataAccess, nameof(wrkItemPersPropBagDataAccess));
            Guard.VerifyArgumentNotNull(permissionService, nameof(permissionService));
            Guard.VerifyArgumentNotNull(wfLogsDataAccess, nameof(wfLogsDataAccess));
            Guard.VerifyArgumentNotNull(wrkItemService, nameof(wrkItemService));

            _propertyBagProvider = propertyBagProvider;
            _unityWorkItemDataAccess = unityWorkItemDataAccess;
            _legacyWorkItemDataAccess = legacyWorkItemDataAccess;
            _workItemMetaService = workItemMetaService;
            _workflowTraceProvider = workflowTraceProvider;
            _sessionCache = sessionCache;
            _queueProvider = queueProvider;
            _queueDataAccess = queueDataAccess;
            _windowTitleProvider = windowTitleProvider;
            _approvalsDataAccess = approvalsDataAccess;
            _wrkItemPersPropBagDataAccess = wrkItemPersPropBagDataAccess;
            _permissionService = permissionService;
            _wfLogsDataAccess = wfLogsDataAccess;
            _wrkItemService = wrkItemService;
            // PublicationOnly lets concurrent first callers each run the factory and keeps
            // whichever result is published first. It does not cache a thrown exception, so a
            // failed resolution is retried on the next access.
            _childWIService = new Lazy<IChildWorkItemService>(() => ServiceProvider.GetRequiredService<IChildWorkItemService>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <inheritdoc />
        public ISuspendedTask AddWorkItemToLifeCycle(Meldanix.ISession session, IWorkItem workItem, ILifeCycle lifeCycle, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            // Passing a null queue makes the shared implementation fall back to the life cycle's
            // initial queue.
            return AddWorkItemToLifeCycle(session, workItem, lifeCycle, null, allowedSuspendedTaskTypes);
        }

        /// <inheritdoc />
        public ISuspendedTask AddWorkItemToLifeCycle(Meldanix.ISession session, IWorkItem workItem, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            // The life cycle is taken from the queue itself, so the queue and life cycle passed on
            // cannot disagree.
            return AddWorkItemToLifeCycle(session, workItem, queue.LifeCycle, queue, allowedSuspendedTaskTypes);
        }

        /// <summary>
        /// Shared body of both public overloads. It returns the suspended task created by adding
        /// the item to a queue, or null when the item is already in the life cycle, is an unstored
        /// document, or no queue can be found. It throws only when a non-document targets a legacy
        /// life cycle.
        /// </summary>
        private ISuspendedTask AddWorkItemToLifeCycle(Meldanix.ISession session, IWorkItem workItem, ILifeCycle lifeCycle, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            ISuspendedTask suspendedTask = null;
            IWorkflowTrace trace = _workflowTraceProvider.GetWorkflowTrace(session);

            // Check if the item is already in the life cycle
            // If it is, don't do anything
            IWorkItemInQueue itemlc = null;
            // Membership is checked in the store that matches the life cycle kind. A non-null
            // result means the item is already there and nothing is added.
            if (lifeCycle.IsUnityLifeCycle)
            {
                itemlc = UnityLifeCycles.UnityWorkItem.Find(session, workItem, lifeCycle);
            }
            else
            {
                var doc = workItem as Meldanix.IDocument;
                // Legacy life cycles hold only documents, so any other work item type is rejected
                // with an exception rather than a trace message.
                if (doc is null)
                {
                    throw new InvalidOperationException($"Cannot add work item {workItem.IdentificationStringShort} to non-unity life cycle [{lifeCycle.ID}] {lifeCycle.Name}");
                }

                // An ID of 0 marks a document that is not yet stored. Unlike the non-document case
                // above, it is traced and null is returned instead of throwing.
                if (doc.ID == 0)
                {
                    trace.Write($"Unstored document cannot be added to life cycle [{lifeCycle.ID}] {lifeCycle.Name}");
                    return null;
                }

                itemlc = LegacyWorkItem.Find(session, doc, lifeCycle.ID);
            }

            // The explicit queue is ignored when the item is already present. An item found
            // anywhere in the life cycle is not moved to the requested queue here.
            if (itemlc != null)
            {
                trace.Write($"Work item {workItem.IdentificationStringShort} already in life cycle [{lifeCycle.ID}] {lifeCycle.Name}");
            }
            else
            {
                trace.Write($"Adding work item {workItem.IdentificationStringShort} to life cycle [{lifeCycle.ID}] {lifeCycle.Name}");
                if (queue == null)
                {
                    // With no explicit queue, the life cycle's initial queue is the entry point. A
                    // call through the life cycle overload takes this path whenever the item is
                    // not yet present.
                    queue = lifeCycle.InitialQueue;
                }

                if (queue == null)
                {
                    // Life cycle has no queues.  This shouldn't happen, but it has when a life cycle is not saved to the server.
                    trace.Write($"Cannot add work item {workItem.IdentificationStringShort} to life cycle [{lifeCycle.ID}] {lifeCycle.Name} (Life cycle has no queues)");
                }
                else
                {
                    // Only the allowed suspended task types are set. They are forwarded unchecked,
                    // so a null list reaches the queue as given.
                    AddWorkItemSettings settings = new AddWorkItemSettings
                    {
                        AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes
                    };

                    // The queue performs the actual insertion, and only the suspended task from
                    // its result is returned to the caller.
                    suspendedTask = queue.AddWorkItem(session, workItem, settings).SuspendedTask;
                }
            }
            return suspendedTask;
        }

        /// <inheritdoc />
        public ISuspendedTask AddWorkItemToLifeCycles(Meldanix.ISession session, IWorkItem workItem, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(scopedPropertyBag);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);


            // The stored check below applies only to documents. An item of another type with ID 0
            // still goes on to the initial-queue lookup.
            IWorkflowTrace trace = _workflowTraceProvider.GetWorkflowTrace(session);

            // If the document is not stored.  We can't add it to Workflow
            if (workItem.ID == 0 && workItem.WorkItemType == WorkItemType.Document)
            {
                trace.Write("Failed to add document to workflow as it hasn't been stored yet");

                return null;
            }

            ISuspendedTask suspendedTask = null;
            // Initial queues come from the item's work item type and item type ID, not from a
            // single life cycle, so one call can place the item in several life cycles. An empty
            // list only logs a warning, and null is returned.
            ICoreObjectList<IQueue> initialQueues = _wrkItemService.GetInitialQueuesForWorkItemType(session.DataSourceName, workItem.WorkItemType, workItem.ItemTypeID);
            if (!initialQueues.HasItems())
            {
                trace.Write(Meldanix.Workflow.WorkflowTraceLevel.Warn, "Work item " + workItem.IdentificationStringShort + " cannot be added to Workflow because it is not associated with any life cycles");
            }
            else
            {
                trace.Write("Adding Work Item " + workItem.IdentificationStringShort + " to Workflow");
                // The session is cast to the concrete Meldanix.Core.Session, so a session of any
                // other ISession type throws InvalidCastException.
                Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedAddToWorkflow suspendedAddToWorkflow = new Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedAddToWorkflow((Meldanix.Core.Session)session, initialQueues, workItem, allowedSuspendedTaskTypes, scopedPropertyBag);
                // The session, queues, item, allowed task types and property bag are handed to
                // SuspendedAddToWorkflow, and its AddContentToQueues result is returned unchanged.
                suspendedTask = suspendedAddToWorkflow.AddContentToQueues();
            }
            return suspendedTask;
        }

        /// <inheritdoc />
        public ISuspendedTask AddWorkItemToLifeCycles(Meldanix.ISession session, IWorkItem workItem, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            // Callers without their own bag get a new scoped property bag created with
            // PropertyBagCachePolicy.Allow. They then follow the same path as the four-argument
            // overload.
            IScopedPropertyBag scopedPropertyBag = _propertyBagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.Allow);
            return AddWorkItemToLifeCycles(session, workItem, allowedSuspendedTaskTypes, scopedPropertyBag);
        }

        /// <inheritdoc />
        public IEnumerable<ILogItem> GetLogItemsForDocument(Meldanix.ISession session, IWorkItem workItem, ILogFilter filter)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(filter);

            Meldanix.IDocument doc = workItem as Meldanix.IDocument;
            // Plain work items and core documents are read from the workflow log store. A document
            // whose IsCoreDocument is false gets an empty sequence without any query.
            if (doc is null || doc.IsCoreDocument)
            {
                return _wfLogsDataAccess.GetLogItems(session.DataSourceName, workItem, filter);
            }

            return Enumerable.Empty<ILogItem>();
        }

        /// <inheritdoc />
        public IEnumerable<ITransactionLogItem> GetTransactionLogItemsForDocument(Meldanix.ISession session, IWorkItem workItem, ILogFilter filter)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(filter);

            Meldanix.IDocument doc = workItem as Meldanix.IDocument;
            // Same document filter as GetLogItemsForDocument, applied to transaction log items.
            if (doc is null || doc.IsCoreDocument)
            {
                return _wfLogsDataAccess.GetTransactionLogItems(session.DataSourceName, workItem, filter);
            }

            return Enumerable.Empty<ITransactionLogItem>();
        }

        /// <inheritdoc />
        public bool IsItemInQueues(string dataSourceName, IWorkItem workitem, IEnumerable<IQueue> queues)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(workitem, nameof(workitem));
            Guard.VerifyArgumentNotNull(queues, nameof(queues));

            // Queues are split by life cycle kind because each kind's membership is stored
            // separately. For example, queues with IDs 5 (unity) and 7 (legacy) become the lists
            // [5] and [7].
            List<long> unityqueueids = new List<long>();
            List<long> legacyqueueids = new List<long>();
            foreach (IQueue queue in queues)
            {
                if (queue.IsUnityLifeCycle)
                {
                    unityqueueids.Add(queue.ID);
                }
                else
                {
                    legacyqueueids.Add(queue.ID);
                }
            }
            // An empty queues sequence leaves both lists empty, so the overload below returns
            // false without querying either store.
            return IsItemInQueues(dataSourceName, workitem, unityqueueids, legacyqueueids);
        }

        /// <inheritdoc />
        public bool IsItemInQueues(string dataSourceName, IWorkItem workitem, IEnumerable<long> genericqueueids, IEnumerable<long> legacyqueueids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(workitem, nameof(workitem));
            Guard.VerifyArgumentNotNull(genericqueueids, nameof(genericqueueids));
            Guard.VerifyArgumentNotNull(legacyqueueids, nameof(legacyqueueids));

            bool rv = false;
            // The unity store is queried only when unity IDs were given, and a match on any one ID
            // is enough.
            if (genericqueueids != null && genericqueueids.HasItems())
            {
                IEnumerable<long> lcids = _unityWorkItemDataAccess.GetQueueIDsForWorkItem(dataSourceName, workitem.ID, workitem.ClassID, workitem.WorkItemType);
                // Example: unity IDs [5] and the item's unity queue IDs [3, 5] share 5, so rv
                // becomes true and the legacy query below is skipped.
                if (lcids != null && lcids.HasItems() && lcids.Where(o => genericqueueids.Contains(o)).Count() > 0)
                {
                    rv = true;
                }
            }
            // The legacy store is consulted only if the unity check found no match, so at most one
            // extra query runs on a miss.
            if (!rv && legacyqueueids != null && legacyqueueids.HasItems())
            {
                // Legacy lookups are keyed by item ID alone, with no class ID or type.
                IEnumerable<long> lcids = _legacyWorkItemDataAccess.GetQueueIDsForWorkItem(dataSourceName, workitem.ID);
                if (lcids != null && lcids.HasItems() && lcids.Where(o => legacyqueueids.Contains(o)).Count() > 0)
                {
                    rv = true;
                }
            }
            return rv;
        }

        /// <inheritdoc />
        public bool IsItemInLifecycles(string dataSourceName, IWorkItem workitem, IEnumerable<long> genericlifecycleids, IEnumerable<long> legacylifecycleids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(workitem, nameof(workitem));
            Guard.VerifyArgumentNotNull(genericlifecycleids, nameof(genericlifecycleids));
            Guard.VerifyArgumentNotNull(legacylifecycleids, nameof(legacylifecycleids));

            bool rv = false;
            // Same two-step check as IsItemInQueues, but on life cycle IDs. Unity is checked
            // first, legacy only when the unity side found no match, and the result is false when
            // both ID lists are empty.
            if (genericlifecycleids != null && genericlifecycleids.HasItems())
            {
                IEnumerable<long> lcids = _unityWorkItemDataAccess.GetLifeCycleIDsForWorkItem(dataSourceName, workitem.ID, workitem.ClassID, workitem.WorkItemType);
                if (lcids != null && lcids.HasItems() && lcids.Where(o => genericlifecycleids.Contains(o)).Count() > 0)
                {
                    rv = true;
                }
            }
            if (!rv && legacylifecycleids != null && legacylifecycleids.HasItems())
            {
                IEnumerable<long> lcids = _legacyWorkItemDataAccess.GetLifeCycleIDsForWorkItem(dataSourceName, workitem.ID);
                if (lcids != null && lcids.HasItems() && lcids.Where(o => legacylifecycleids.Contains(o)).Count() > 0)
                {
                    rv = true;
                }
            }
            return rv;
        }

        /// <inheritdoc />
        public void SetAutoOpenQueue(Meldanix.ISession session, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queue);

            // The queue is passed through unchecked, so a null queue reaches the session cache as
            // given.
            _sessionCache.SetAutoOpenQueueOfCurrentUser(session, queue);
        }

        /// <inheritdoc />
        public void SetCombinedInboxQueues(Meldanix.ISession session, IEnumerable<IQueue> queueList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queueList, nameof(queueList));

            CoreObjectList<IQueue> objectsToSave = new CoreObjectList<IQueue>();
            // The full queue list for this session is the reference. A caller-supplied queue
            // counts only through its ID, and the object saved is the one from this list, not the
            // caller's instance.
            ICoreObjectList<IQueue> allQueues = _queueProvider.GetQueues(session);
            bool userHasConfigPrivileges = _permissionService.CanConfigureWorkflow(session);

            // To patch security hole in case the UI did not filter the list of queues.
            // we need to only save those queues that we're visible to the current user
            foreach (IQueue preferenceQueue in queueList)
            {
                IQueue queueToBeSaved = allQueues.Find(preferenceQueue.ID);

                // A queue is kept only if it exists for this session, is flagged available in the
                // combined view, and is either not hidden or the user may configure workflow. For
                // example, a hidden queue is dropped for a normal user but kept for a workflow
                // configurator.
                if (queueToBeSaved != null && queueToBeSaved.IsAvailableInCombinedView && (!queueToBeSaved.IsHidden || userHasConfigPrivileges))
                {
                    // visiblity is OK.
                    objectsToSave.Add(queueToBeSaved);
                }
            }

            // The filtered list is written to the database for the session's user and then into
            // the session cache, so both hold the same set. An empty or fully filtered input
            // stores an empty set.
            _queueDataAccess.SetQueueUserOptionForUser(session.DataSourceName, QueueUserOption.IncludeInCombinedView, session.User.ID, objectsToSave, true);
            _sessionCache.SetCombinedInboxQueues(session, objectsToSave);
        }

        /// <inheritdoc />
        public IEnumerable<Tuple<long, string>> GetWindowTitles(Meldanix.ISession session, long lifeCycleID, long queueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(lifeCycleID);
            Guard.DoNotVerify(queueID);

            List<Tuple<long, string>> windowTitles = new List<Tuple<long, string>>();
            // Maps window ID to title ID. Later layers overwrite earlier entries for the same
            // window, so queue titles replace life cycle titles, which replace defaults.
            Dictionary<long, long> windowTitlesMap = new Dictionary<long, long>();

            // first, we get the default window title info
            ICoreObjectList<ILifeCycleXTitle> lcTitles = _windowTitleProvider.GetLifeCycleTitles(session.DataSourceName);
            foreach (ILifeCycleXTitle lcTitle in lcTitles)
            {
                // Entries with ID -1 form the default layer and are loaded on every call, whatever
                // life cycle or queue is asked for.
                if (lcTitle.ID == -1)
                {
                    windowTitlesMap[lcTitle.WindowID] = lcTitle.TitleID;
                }
            }

            // window titles for selected life cycle
            if (lifeCycleID != 0)
            {
                // Runs only for a non-zero life cycle ID. The title list fetched above is scanned
                // again instead of being queried again.
                foreach (ILifeCycleXTitle lcTitle in lcTitles)
                {
                    if (lcTitle.ID == lifeCycleID)
                    {
                        windowTitlesMap[lcTitle.WindowID] = lcTitle.TitleID;
                    }
                }
            }

            // overwrite window title info with queue window titles
            if (queueID != 0)
            {
                // Queue titles are fetched only when a queue ID is given, and they are applied
                // last.
                ICoreObjectList<IQueueXTitle> queueTitles = _windowTitleProvider.GetQueueTitles(session.DataSourceName);
                foreach (IQueueXTitle queueTitle in queueTitles)
                {
                    if (queueTitle.ID == queueID)
                    {
                        windowTitlesMap[queueTitle.WindowID] = queueTitle.TitleID;
                    }
                }
            }

            // and finally build the return list
            // for i18n reasons, I don't want to hardcode "doc details" and "doc actions".
            // Rather, I will grab this info from the database.
            if (windowTitlesMap.Count > 0)
            {
                // Title texts are loaded only when at least one window has a title ID. Otherwise
                // an empty list is returned without this query.
                ICoreObjectList<IWindowTitle> titlesList = _windowTitleProvider.GetWindowTitles(session.DataSourceName);
                // Only window IDs 1 through 4 are returned, in ascending order, and mapped windows
                // outside that range are dropped. Example: defaults {1→10, 2→11}, life cycle
                // {2→20} and queue {1→30} give (1, text of title 30) and (2, text of title 20).
                for (long i = 1; i <= 4; i++)
                {
                    if (windowTitlesMap.ContainsKey(i))
                    {
                        IWindowTitle title = titlesList.Find(windowTitlesMap[i]);
                        // A title ID with no matching title still yields an entry for its window,
                        // with an empty string as its text.
                        string titleName = title == null ? string.Empty : title.TitleText;

                        windowTitles.Add(new Tuple<long, string>(i, titleName));
                    }
                }
            }

            return windowTitles;
        }

        /// <inheritdoc />
        public bool RemoveFromWorkflow(Meldanix.ISession session, IWorkItem workItem, bool removeUserAssignments, bool removePersistProps, bool itemPurged = false)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            IWorkflowTrace trace = _workflowTraceProvider.GetWorkflowTrace(session);
            trace.Write(WorkflowTraceLevel.UserActions, 1, $"Remove Item {workItem.IdentificationStringLong} from Workflow (Cleanup {removeUserAssignments})");

            // The item's queues are read before any row is deleted. This list drives the unity
            // bookkeeping now and the exit scripts, logs and events after deletion.
            ICoreObjectList<IQueue> queues = _queueProvider.GetQueuesForItem(session.DataSourceName, workItem);
            foreach (IQueue queue in queues)
            {
                if (queue.LifeCycle.IsUnityLifeCycle)
                {
                    // Looks up the item's unity entry for this queue's life cycle while it still
                    // exists. Its owner and parent flag are needed before deletion removes them.
                    IWorkItemInLifeCycle workItemInLifeCycle = UnityLifeCycles.UnityWorkItem.FindByLifecycleId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.LifeCycleID);
                    // Direct cast, so a found entry that is not an IUnityWorkItem throws
                    // InvalidCastException.
                    IUnityWorkItem unityWorkItemInLifeCycle = (IUnityWorkItem)workItemInLifeCycle;
                    if (workItem != null)
                    {
                        // Create last owner entry before we start the exit script because the exit script will remove the user who completed the item.
                        if (queue.SupportsOwnership && workItemInLifeCycle.OwnerID > 0)
                        {
                            // The last-owner row is written for this queue with the data source's
                            // current time. This happens only when the queue supports ownership
                            // and the entry has an owner ID above 0.
                            var hypdb = new Core.Data.GenericWFDataAccess(session);
                            hypdb.AddOrUpdateWorkItemLastOwner(workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID, workItemInLifeCycle.OwnerID, Meldanix.Core.DataSource.GetDataSourceTime(session.DataSourceName));
                        }

                        // Check if we are deleting a Parent Item
                        if (unityWorkItemInLifeCycle.IsParentItem)
                        {
                            // When the removed item is a parent, all of its child work items are
                            // marked as auto-complete through the child work item service.
                            _childWIService.Value.MarkAllChildWorkItemsAsAutoComplete(session, workItem);
                        }

                        // Called for every unity entry, whether or not the item is a child. The
                        // status recorded is Removed for a purge and Deleted for a plain removal;
                        // PurgeFromWorkflow passes itemPurged true and so records Removed.
                        _childWIService.Value.UpdateWorkItemStatusIfItIsAChild(session, workItem, workItemInLifeCycle.LifeCycleID, (itemPurged) ? ChildWorkItemCompleteStatus.Removed : ChildWorkItemCompleteStatus.Deleted);
                    }
                }
            }

            // Get queues that have assignments for the documents so we know which queues to log load balance assignments to later
            var queueTracker = GetQueuesThatHaveDocumentAssignments(session, workItem);

            // Deletion happens after both queue lists are captured, and its result gates
            // everything after it. An item with no deleted life cycle rows gets no exit scripts,
            // exit logs, events or load-balancing entries.
            bool removedFromDatabase = HandleRemovalItemFromLifeCycleInDatabase(session, workItem, trace, removeUserAssignments, removePersistProps);

            if (removedFromDatabase)
            {
                foreach (IQueue queue in queues)
                {
                    // fire exit script here.  we've already made sure the item exists in the life cycle
                    queue.OnExit(session, workItem);

                    // For each queue the item was in, the exit script runs first, then the exit
                    // log entry is written, then the life cycle event fires.
                    queue.LogWorkItemExitingQueue(session, workItem, null);

                    // The event object needs the concrete Meldanix.Core.Session, so any other
                    // ISession implementation throws InvalidCastException here. The executor
                    // receives the event's category, cast to LifeCycleWorkflowEventCategory,
                    // together with its callback.
                    Events.ItemLeftLifeCycleEvent itemLeftLifeCycleEvent = new Events.ItemLeftLifeCycleEvent((Meldanix.Core.Session)session, workItem, queue.LifeCycle);
                    Events.WorkflowEvent.ExecuteLifeCycleEvent(session, workItem, new TaskExecutorSettings(), queue, (Meldanix.Workflow.LifeCycleWorkflowEventCategory)itemLeftLifeCycleEvent.WorkflowEventCategory, itemLeftLifeCycleEvent.Callback);
                }

                // Make sure to log any active assignments have been deleted
                foreach (IQueue queue in queueTracker)
                {
                    // Only queues that log load balancing get a Remove entry. Unity queues and
                    // legacy push queues follow removeUserAssignments, while other legacy types
                    // always log. Example: a legacy push queue logs for PurgeFromWorkflow (true)
                    // but not for a removal with removeUserAssignments false.
                    if (queue.IsLoadbalancingLogged)
                    {
                        bool calllb = false;
                        if (queue.IsUnityLifeCycle)
                        {
                            // Unity queues will always be LBTYPE_PULL
                            calllb = removeUserAssignments;
                        }
                        else
                        {
                            if (queue.LoadBalanceType == LoadBalanceType.Push)
                            {
                                // we only delete the assignments when we are removing user assignments
                                calllb = removeUserAssignments;
                            }
                            else
                            {
                                // nolbtype, pull, and quota are delete in the database when the item is exited
                                calllb = true;
                            }
                        }
                        if (calllb)
                        {
                            queue.LogLoadBalancingAssignment(session, workItem, LoadBalancingOperations.Remove, null, null);
                        }
                    }
                }
            }

            // True when at least one life cycle row was deleted. Approval, assignment and
            // last-owner deletions alone never make it true.
            return removedFromDatabase;
        }


        /// <summary>
        /// A purge is a removal with every cleanup enabled: user assignments and persistent
        /// properties are deleted, and child status is recorded as Removed rather than Deleted.
        /// </summary>
        public bool PurgeFromWorkflow(Meldanix.ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return RemoveFromWorkflow(session, workItem, true, true, true);
        }

        /// <summary>
        /// Builds the list of queues where the item currently has load-balancing assignments, from
        /// both stores, before those rows are deleted.
        /// </summary>
        private ICoreObjectList<IQueue> GetQueuesThatHaveDocumentAssignments(Meldanix.ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            var rv = new CoreObjectList<IQueue>();
            var allqueues = _queueProvider.GetQueues(session.DataSourceName);

            var lqueues = _legacyWorkItemDataAccess.GetAllLegacyQueuesWhereItemIsAssigned(session.DataSourceName, workItem.ID);
            // The unity lookup also takes the work item type cast to long, while the legacy one
            // uses only the item ID.
            var uqueues = _unityWorkItemDataAccess.GetAllUnityQueuesWhereItemIsAssigned(session.DataSourceName, (long)workItem.WorkItemType, workItem.ID);
            // Unity IDs are appended onto the legacy result list itself with no de-duplication, so
            // an ID returned by both lookups adds its queue twice.
            lqueues.AddRange(uqueues);
            foreach (long l in lqueues)
            {
                var q = allqueues.Find(l);
                // IDs with no matching queue in the data source's queue list are skipped without
                // any trace.
                if (q != null)
                {
                    rv.Add(q);
                }
            }
            return rv;
        }

        /// <summary>
        /// Deletes the item's workflow rows and reports whether any life cycle membership row was
        /// removed. The two flags add assignment, approval and persistent property cleanup.
        /// </summary>
        private bool HandleRemovalItemFromLifeCycleInDatabase(Meldanix.ISession session, IWorkItem workItem, IWorkflowTrace trace, bool removeUserAssignments, bool removePersistProps)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            bool rc = false;
            long deletedRows = 0;

            // Remove from legacy life cycles
            if (workItem.WorkItemType == WorkItemType.Document)
            {
                // Legacy rows exist only for documents, so other work item types skip straight to
                // the approval and unity steps.
                if (removeUserAssignments)
                {
                    deletedRows = _legacyWorkItemDataAccess.DeleteAllLegacyRuleBasedAssignmentsForItem(session.DataSourceName, workItem.ID);
                }

                deletedRows = _legacyWorkItemDataAccess.DeleteDocumentFromAllLegacyLifeCycles(session.DataSourceName, workItem.ID);
                trace.WriteAlways(WorkflowTraceLevel.Info, $"Deleted {{count}} Rows from itemlc for Doc {{{nameof(workItem)}.ID}}");
                // rc starts from the legacy life cycle delete count alone.
                rc = deletedRows > 0;
            }

            // Approval and approver status rows are removed only together with user assignments.
            // Their counts are traced but never affect the return value.
            if (removeUserAssignments)
            {
                //delete any approval rows
                deletedRows = _approvalsDataAccess.DeleteApprovalsForItem(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemapproval1 for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));

                //delete any approval issuance data rows
                deletedRows = _approvalsDataAccess.DeleteApproversForItem(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemapproverstatus1 for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));
            }

            // Persistent property bags are cleared for all life cycles before the unity rows go.
            // The class-ID requirement is computed from the item's type and class ID, and the same
            // check picks the branch below.
            if (removePersistProps)
            {
                //delete persistent property bags for the item in workitemlcdata1 or workitemppbdata1
                _wrkItemPersPropBagDataAccess.DeleteWorkItemPropertyBagContentsForAllLifeCycles(session.DataSourceName, workItem.ID, workItem.ClassID, workItem.WorkItemType, _workItemMetaService.DoesWorkItemTypeRequireClassID(workItem.WorkItemType, workItem.ClassID));
            }

            // Remove it from all the unity life cycles
            // Step 1: Remove all rows from workitemlcxassignment for this item
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(workItem.WorkItemType, workItem.ClassID))
            {
                // Load-balancing assignments and last-owner rows are removed only together with
                // user assignments, and their counts do not feed rc.
                if (removeUserAssignments)
                {
                    deletedRows = _unityWorkItemDataAccess.DeleteAllUnityLBAssignmentsForItem(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                    trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemlcxassignment for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));

                    deletedRows = _unityWorkItemDataAccess.DeleteAllLastOwnersForItem(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                    trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemlastowner for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));
                }
                // The membership, unavailable-item and container deletes each OR into rc. A row
                // removed from any of them marks the item as removed, even if the legacy step
                // found nothing.
                deletedRows = _unityWorkItemDataAccess.DeleteItemFromAllUnityLifeCycles(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemlc for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));
                rc |= deletedRows > 0;

                deletedRows = _unityWorkItemDataAccess.DeleteAllWorkItemDeleted(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemlcunavail for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));
                rc |= deletedRows > 0;

                deletedRows = _unityWorkItemDataAccess.DeleteAllWorkItemContainersForItem(session.DataSourceName, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, string.Format("Deleted {0} Rows from workitemcontainer for Item {1} Class {2} Type {3}", deletedRows, workItem.ID, workItem.ClassID, workItem.WorkItemType));
                rc |= deletedRows > 0;
            }
            else
            {
                // Doesn't require class ID
                if (removeUserAssignments)
                {
                    // Same sequence as the class-scoped branch, using the NoClass variants that
                    // match on item ID and type only.
                    deletedRows = _unityWorkItemDataAccess.DeleteAllUnityLBAssignmentsForItemNoClass(session.DataSourceName, workItem.ID, (long)workItem.WorkItemType);
                    trace.WriteAlways(WorkflowTraceLevel.Info, $"Deleted count Rows from workitemlcxassignment for Item {workItem.ID} Type {workItem.WorkItemType}");

                    deletedRows = _unityWorkItemDataAccess.DeleteAllLastOwnersForItemNoClass(session.DataSourceName, workItem.ID, (long)workItem.WorkItemType);
                    trace.WriteAlways(WorkflowTraceLevel.Info, $"Deleted count Rows from workitemlastowner for Item {workItem.ID} Type {workItem.WorkItemType}");
                }
                deletedRows = _unityWorkItemDataAccess.DeleteItemFromAllUnityLifeCyclesNoClass(session.DataSourceName, workItem.ID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, $"Deleted count Rows from workitemlc for Item {workItem.ID} Type {workItem.WorkItemType}");
                rc |= deletedRows > 0;

                deletedRows = _unityWorkItemDataAccess.DeleteAllWorkItemDeletedNoClass(session.DataSourceName, workItem.ID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, $"Deleted count Rows from workitemlcunavail for Item {workItem.ID} Type {workItem.WorkItemType}");
                rc |= deletedRows > 0;

                deletedRows = _unityWorkItemDataAccess.DeleteAllWorkItemContainersForItemNoClass(session.DataSourceName, workItem.ID, (long)workItem.WorkItemType);
                trace.WriteAlways(WorkflowTraceLevel.Info, $"Deleted count Rows from workitemcontainer for Item {workItem.ID} Type {workItem.WorkItemType}");
                rc |= deletedRows > 0;
            }

            // Example: a document with one legacy row and no unity rows returns true, while a
            // non-document with only approval rows returns false.
            return rc;
        }

        /// <inheritdoc />
        public IWorkflowProperties GetWorkflowProperties(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Delegates directly to the session cache, with no checks beyond the session guard.
            return _sessionCache.GetWorkflowProperties(session);
        }
    }
}
