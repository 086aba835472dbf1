/*
 * Adapts workflow core objects to the legacy interfaces. LegacyWorkflow and
 * LegacyWorkflowTaskListExecute pass calls on to WorkflowUtils, SuspendedTask and TaskExecutor.
 * LegacyWorkItem wraps an itemlc row that ties a document to a queue and a life cycle, and loads
 * the document and queue objects only when they are first read. The usual order is: set Queue,
 * call LoadBalance, then call Persist. The Queue setter records the previous queue. LoadBalance
 * stores a logging delegate that reads that previous queue. Persist writes the row and only then
 * runs the delegate.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.DependencyInjection;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core.Unity;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using IQueue = Meldanix.Workflow.IQueue;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core
{
    #region LegacyWorkflow

    /// <summary>
    /// Registered as a singleton for ILegacyWorkflow; it keeps no state, so one shared instance
    /// serves every caller.
    /// </summary>
    [DependencyInjectedAttribute(ServiceLifetime.Singleton, typeof(ILegacyWorkflow))]
    class LegacyWorkflow : ILegacyWorkflow
    {
        #region Constructors

        public LegacyWorkflow()
        {
        }

        #endregion

        #region Legacy SPI

        public IKeyword WFUtility_CreateKeywordFromWFPropertyObjectValue(ISession session, IWorkflowTrace trace,
            IKeywordType keyType, object keyValue)
        {
            return WorkflowUtils.CreateKeywordFromWFPropertyObjectValue(session, trace, keyType, keyValue);
        }

        public ISuspendedTask SuspendedTask_Resume(ISuspendedTask suspTask)
        {
            // The cast requires the concrete SuspendedTask; any other ISuspendedTask
            // implementation throws InvalidCastException here.
            return ((SuspendedTask)suspTask).Resume();
        }

        #endregion

        #region CoreAbsScriptedOperation

        /// <summary>
        /// Read-only wrapper that exposes the ID and Name of a ScriptedOperation, and the instance
        /// itself through CoreObject.
        /// </summary>
        public class CoreAbsScriptedOperation : ICoreAbsScriptedOperation
        {
            #region Fields

            private readonly ScriptedOperation _scriptedOperation;

            #endregion

            #region Constructors

            public CoreAbsScriptedOperation(ScriptedOperation scriptedOperation)
            {
                // No null check here, so a null operation only fails later, with
                // NullReferenceException, when ID or Name is read.
                _scriptedOperation = scriptedOperation;
            }

            #endregion

            #region ICoreObjectIndexedById / ICoreObjectIndexedByName

            public long ID
            {
                get { return _scriptedOperation.ID; }
            }

            public string Name
            {
                get { return _scriptedOperation.Name; }
            }

            #endregion

            #region ICoreAbsScriptedOperation

            public ScriptedOperation CoreObject
            {
                get { return _scriptedOperation; }
            }

            #endregion
        }

        #endregion
    }

    #endregion

    #region LegacyWorkflowTaskListExecute

    /// <summary>
    /// Provides a workflow-wide instance of ILegacyWorkflowTaskListExecute.
    /// </summary>
    [DependencyInjectedAttribute(ServiceLifetime.Singleton, typeof(ILegacyWorkflowTaskListExecute))]
    class LegacyWorkflowTaskListExecute : ILegacyWorkflowTaskListExecute
    {
        /// <summary>
        /// Builds new settings on every call, setting only the allowed suspended task types and
        /// leaving the rest at their defaults. The session must be the concrete Session, or the
        /// cast below throws. The result is whatever TaskExecutor.Execute assigns to its out
        /// parameter.
        /// </summary>
        public ISuspendedTask TaskList_Execute(ISession session, ITaskList taskList, IQueue queue,
            IEnumerable<IWorkItem> items, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(taskList);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(items);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            TaskExecutorSettings settings = new TaskExecutorSettings();
            settings.AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes;

            ISuspendedTask suspendedTask;

            Meldanix.Workflow.Core.TaskExecution.TaskExecutor.Execute((Session)session, queue, items, taskList, settings, out suspendedTask);

            return suspendedTask;
        }
    }

    #endregion

    #region LegacyWorkItem

    /// <summary>
    /// The itemlc row holds the persisted state: itemnum is the document ID, lcnum the life cycle
    /// ID and statenum the queue ID. The document and queue objects are cached in fields and
    /// fetched on demand.
    /// </summary>
    class LegacyWorkItem : DataObjectContainer<itemlc>, ILegacyWorkItem, IWorkItemInQueue
    {
        #region Fields

        private readonly IQueueProvider _queueProvider;
        private ISession _session;
        private Document _document;
        private IQueue _queue;
        /// <summary>
        /// Set only by the Queue setter; it lets Persist trace the move and lets the load-balance
        /// log report a transfer.
        /// </summary>
        private IQueue _previousQueue;
        /// <summary>
        /// Pending load-balance logging created by LoadBalance; Persist runs it once and then
        /// clears it.
        /// </summary>
        private System.Action _lbLogDelegate;

        #endregion

        #region Constructors

        public LegacyWorkItem(ISession session, IQueue queue, IDocument document)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(document);

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            _session = session;
            // The life cycle is taken from the queue, so the new row always belongs to the life
            // cycle of its starting queue.
            dataObject.lcnum = queue.LifeCycleID;
            dataObject.statenum = queue.ID;
            dataObject.itemnum = document.ID;
            _queue = queue;
            _previousQueue = null;
            // The document must be the concrete Document, since the cast throws for any other
            // IDocument.
            _document = (Document)document;
        }

        public LegacyWorkItem()
        {
            // Leaves the session, queue and document unset. Members that use _session need it
            // assigned first, as both Find overloads do for the items they return.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        internal LegacyWorkItem(ISession session, itemlc ilc)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(ilc);

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            _session = session;
            // Wraps an existing row as-is; the document and queue are loaded lazily from its
            // itemnum and statenum.
            dataObject = ilc;
        }

        #endregion

        #region ILegacyWorkItem

        public IDocument Document
        {
            get
            {
                if (_document == null)
                {
                    // Query security checks are overridden only inside this using block, so the
                    // override ends as soon as the load finishes. If FromID returns null, the load
                    // is tried again on the next read.
                    using (((Session)_session).Security.OverrideDocumentQuerySecurityChecks())
                    {
                        _document = Meldanix.Core.Document.FromID((Session)_session, dataObject.itemnum);
                    }
                }
                return _document;
            }
        }

        public long DocumentID
        {
            get { return dataObject.itemnum; }
        }

        public long LifeCycleID
        {
            get { return dataObject.lcnum; }
        }

        public IQueue Queue
        {
            get
            {
                if (_queue == null)
                {
                    // Resolved from the row's statenum through the queue provider for this
                    // session's data source, then cached.
                    _queue = _queueProvider.GetQueue(_session.DataSourceName, dataObject.statenum);
                }
                return _queue;
            }
            set
            {
                // The old queue is the cached one, or is loaded from statenum if it was never
                // read. Example: an item in queue 5 assigned queue 9 gets _previousQueue = queue
                // 5, statenum 9, and lcnum set to queue 9's life cycle.
                _previousQueue = _queue == null
                    ? _queueProvider.GetQueue(_session.DataSourceName, dataObject.statenum)
                    : _queue;
                _queue = value;
                dataObject.statenum = _queue.ID;
                dataObject.lcnum = _queue.LifeCycleID;
            }
        }

        public long QueueID
        {
            get { return dataObject.statenum; }
        }

        public DateTime TransitionDateTime
        {
            get { return dataObject.transdate; }
            set { dataObject.transdate = value; }
        }

        public long Priority
        {
            // Priority is stored in the transitnum column.
            get { return dataObject.transitnum; }
            set { dataObject.transitnum = value; }
        }

        public long AssignedToUserID
        {
            get { return dataObject.assignedtouser; }
            set { dataObject.assignedtouser = value; }
        }

        public long AssignedToGroupID
        {
            get { return dataObject.assignedtogroup; }
            set { dataObject.assignedtogroup = value; }
        }

        public long Status
        {
            get { return dataObject.status; }
            set { dataObject.status = value; }
        }

        #endregion

        #region IWorkItemInQueue

        public IQueue PreviousQueue
        {
            get { return _previousQueue; }
        }

        public IWorkItem WorkItem
        {
            // Casts the lazily loaded Document, so reading this property can trigger a database
            // load.
            get { return (IWorkItem)Document; }
        }

        public bool IsParentItem
        {
            // A legacy work item never reports itself as a parent item.
            get { return false; }
        }

        public long UserNum
        {
            get { return dataObject.usernum; }
        }

        public long FolderNum
        {
            get { return dataObject.foldernum; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Finds a LegacyWorkItem
        /// </summary>
        public static LegacyWorkItem Find(ISession session, long documentID, long lifeCycleID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(documentID);
            Guard.DoNotVerify(lifeCycleID);

            // Returns null when no row matches; otherwise the caller's session is attached so that
            // the lazy Document and Queue lookups work.
            WFDataAccess da = new WFDataAccess(session.DataSourceName);
            LegacyWorkItem wi = da.GetWorkItemForLifeCycleID(session, documentID, lifeCycleID);

            if (wi != null)
            {
                wi._session = session;
            }
            return wi;
        }

        /// <summary>
        /// Finds a LegacyWorkItem
        /// </summary>
        public static LegacyWorkItem Find(ISession session, IDocument document, long lifeCycleID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);
            Guard.DoNotVerify(lifeCycleID);

            WFDataAccess da = new WFDataAccess(session.DataSourceName);
            LegacyWorkItem wi = da.GetWorkItemForLifeCycleID(session, document.ID, lifeCycleID);

            if (wi != null)
            {
                wi._session = session;
                // This overload also seeds the document cache, so the Document property does not
                // reload it.
                wi._document = (Document)document;
            }
            return wi;
        }

        public static void ChangeWorkItemStatus(Session session, Document document,
            DocumentStatus newStatus)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);

            // Covers every work item of the document, across all life cycles, and writes only
            // those whose status differs. Example: setting Deleted (16) when the items hold 0 and
            // 16 updates just the first one.
            WFDataAccess da = new WFDataAccess(session.DataSourceName);

            ILegacyQueueDataAccess queueDataAccess = ServiceProvider.GetRequiredService<ILegacyQueueDataAccess>();
            foreach (LegacyWorkItem wi in da.GetWorkItemsForDocument(session, document.ID))
            {
                if (wi.dataObject.status != Convert.ToInt64(newStatus))
                {
                    wi.dataObject.status = (long)Convert.ToInt64(newStatus);
                    queueDataAccess.UpdateWorkItem(session.DataSourceName, wi);
                }
            }
        }

        /// <summary>
        /// Values for the 'status' column of ITEM and related tables.
        /// </summary>
        public enum DocumentStatus
        {
            Active = 0,
            Deleted = 16
        }

        #endregion

        #region LB

        public void GetAssignment(out long assignee)
        {
            // Stays 0 when the queue is missing, is not load balanced, or balances by role,
            // because roles have no stored assignee column.
            assignee = 0;

            if (Queue != null)
            {
                if (Queue.IsLoadBalanced)
                {
                    if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.User)
                    {
                        assignee = AssignedToUserID;
                    }
                    else if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup)
                    {
                        assignee = AssignedToGroupID;
                    }
                }
            }
        }

        public void LogLoadBalanceAssignment()
        {
            long assignee = 0;

            GetAssignment(out assignee);

            List<long> assigneeList = new List<long>();
            // Nothing is logged when there is no assignee (0 or less).
            if (assignee > 0)
            {
                assigneeList.Add(assignee);
                Queue.LogLoadBalancingAssignment(_session, _document, LoadBalancingOperations.Assigned, assigneeList,
                    null);
            }
        }

        public void LoadBalance(bool keepExistingAssignments)
        {
            // Queues that are not load balanced keep their existing assignments untouched.
            if (!Queue.IsLoadBalanced)
            {
                return;
            }

            long oldAssignee;
            // The old assignee is captured before both fields are cleared, so the deferred log can
            // report the transfer.
            GetAssignment(out oldAssignee);

            AssignedToUserID = 0;
            AssignedToGroupID = 0;

            // The service receives this item with both assignee fields already at 0. If it returns
            // null, the item stays unassigned.
            var assignee = ServiceProvider.GetRequiredService<IQueueLoadBalanceService>().GetNextLoadBalanceMemberAssignment(_session, Queue, this);

            if (assignee != null)
            {
                IWorkflowTrace trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session);

                if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.User)
                {
                    AssignedToUserID = assignee.ID;
                    trace.Write(
                        "Assigning work item " + WorkItem.IdentificationStringShort + " in queue " +
                        Queue.ToIDNameString() + " to user " + assignee.ToIDNameString());
                }
                else if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup)
                {
                    AssignedToGroupID = assignee.ID;
                    trace.Write(
                        "Assigning work item " + WorkItem.IdentificationStringShort + " in queue " +
                        Queue.ToIDNameString() + " to user group " + assignee.ToIDNameString());
                }
                else if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.Role)
                {
                    // For role members only a trace is written; no assignee ID is stored on the
                    // row.
                    trace.Write(
                        "Assigning work item " + WorkItem.IdentificationStringShort + " in queue " +
                        Queue.ToIDNameString() + " to role " + assignee.ToIDNameString());
                }
            }

            if (Queue != null && Queue.IsLoadBalanced)
            {
                // Logging is deferred to Persist so that it happens after the row is written. The
                // closure captures oldAssignee and reads _previousQueue and Queue when it runs.
                // Example: a move from queue 5 (user 12) to queue 9 with new user 30 logs
                // Transferred in 5 for 12, then Assigned in 9 for 30.
                _lbLogDelegate = () =>
                {
                    if (_previousQueue != null && _previousQueue.ID != Queue.ID)
                    {
                        List<long> oldAssigneeList = new List<long>();
                        if (oldAssignee > 0)
                        {
                            oldAssigneeList.Add(oldAssignee);
                            _previousQueue.LogLoadBalancingAssignment(_session, _document,
                                LoadBalancingOperations.Transferred,
                                null,
                                oldAssigneeList);
                        }
                    }

                    LogLoadBalanceAssignment();
                };
            }
        }

        #endregion

        #region Persistance

        public void Persist(bool alreadyinlifecycle)
        {
            WFDataAccess da = new WFDataAccess(_session.DataSourceName);
            IWorkflowTrace trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session);
            // True updates the existing row and traces the move from PreviousQueue; false inserts
            // a new row.
            if (alreadyinlifecycle)
            {
                ILegacyQueueDataAccess queueDataAccess = ServiceProvider.GetRequiredService<ILegacyQueueDataAccess>();
                queueDataAccess.UpdateWorkItem(_session.DataSourceName, this);
                trace.Write(WorkflowTraceLevel.Queue, "Moved {0} from queue {1} to queue {2}",
                    WorkItem.IdentificationStringShort, PreviousQueue, Queue);
            }
            else
            {
                da.InsertWorkItem(this);
                trace.Write(WorkflowTraceLevel.Queue, "Added {0} to queue {1}", WorkItem.IdentificationStringShort,
                    Queue);
            }

            if (_lbLogDelegate != null)
            {
                // The field is cleared before the invoke, so the delegate runs at most once even
                // if a second Persist follows or the delegate throws.
                var workDelegate = _lbLogDelegate;
                _lbLogDelegate = null;
                workDelegate.Invoke();
            }
        }

        #endregion
    }

    #endregion

    #region LegacyWorkItemList

    /// <summary>
    /// Typed collection of LegacyWorkItem with no members of its own.
    /// </summary>
    class LegacyWorkItemList : DataObjectList<LegacyWorkItem>
    {
        #region Constructors

        public LegacyWorkItemList()
        {
        }

        #endregion
    }

    #endregion
}
