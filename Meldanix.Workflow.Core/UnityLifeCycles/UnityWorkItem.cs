/*
 * Represents one work item's row in a unity life cycle. The row is the wrapped workitemlc object
 * and holds the item's queue, life cycle, priority, transition time, owner and ownership status.
 * Static Find helpers load rows through GenericWFDataAccess and attach the caller's raw work item,
 * so the instance does not have to look it up again later. The take, suspend, restore and release
 * checks each test queue support and the current owner, then call ChangeOwnership, which updates
 * the row, writes a transaction log entry and raises the ownership-changed queue event. The
 * load-balancing methods add or remove assignment rows, log them, raise assignment-changed events
 * and rewrite the assigned-to keywords on the document. Setting Queue records the previous queue
 * ID, which PreviousQueue and Persist then use when an item moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Expressions;
using FenteLor;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    /// <summary>
    /// Meldanix.Workflow.Core.UnityLifeCycles.UnityWorkItem
    /// </summary>
    public class UnityWorkItem : CoreDataObjectContainerSessionBased<workitemlc>, IWorkItemInQueue, IWorkItemInLifeCycle, IUnityWorkItem
    {
        #region Class Data

        // Queue Provider
        private readonly IQueueProvider _queueProvider;
        /// <summary>
        /// Used only by Remove: it marks the children of a parent item as auto-complete and marks
        /// this item as discarded when it is itself a child.
        /// </summary>
        private readonly IChildWorkItemService _childWorkItemService;

        // Lazy properties
        private IQueue _queue;
        /// <summary>
        /// Set only by a constructor or the Name setter; it is never read from the row, so it stays
        /// null for rows built from database data alone.
        /// </summary>
        private string _name;
        /// <summary>
        /// Cached raw work item. It is filled by the container constructor, by the Find helpers
        /// from the caller's item, or lazily by the WorkItem getter under _lock.
        /// </summary>
        private IWorkItem _rawItem;
        /// <summary>
        /// Owner ID held just before the last ChangeOwnership that reached the database update; it
        /// stays 0 until such a change happens on this instance.
        /// </summary>
        private long _previousOwnerID;
        /// <summary>
        /// Value of statenum just before the most recent QueueID assignment. PreviousQueue reads
        /// it, and a value of 0 or less means no previous queue is known.
        /// </summary>
        private long _previousQueueID;
        /// <summary>
        /// Guards only the lazy load of _rawItem; the lazy load of Queue takes no lock.
        /// </summary>
        private readonly object _lock = new object();

        #endregion Class Data

        #region Construction

        // New empty object
        public UnityWorkItem()
        {
            // Both services are resolved once and kept in readonly fields for every later queue
            // lookup and child-item update.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _childWorkItemService = ServiceProvider.GetRequiredService<IChildWorkItemService>();
        }

        // New object with data persisted
        public UnityWorkItem(ISession session, workitemlc workitemlc)
        {
            // Only the session is checked. A null workitemlc is accepted and would fail only when
            // an accessor reads dataObject.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(workitemlc);

            // Resolved here rather than by chaining so that this constructor can also serve as the
            // target of the named overload below.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _childWorkItemService = ServiceProvider.GetRequiredService<IChildWorkItemService>();
            // Cast to the concrete Session type; an ISession of any other type throws
            // InvalidCastException here.
            Session = (Session) session;
            // The row is adopted as given. Name and the raw item stay unset until the named
            // overload, a Find helper or the WorkItem getter supplies them.
            this.dataObject = workitemlc;
        }

        // New object with workitemlc loaded
        internal UnityWorkItem(ISession session, workitemlc workitemlc, string name) :
            this(session, workitemlc)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(workitemlc);
            Guard.DoNotVerify(name);

            // Runs after the chained constructor has already set the session, the services and the
            // row, so only the name is added here.
            _name = name;
        }

        /// <summary>
        /// Builds a new, not yet saved row for a container that is being placed in a queue; Save or
        /// Persist inserts it later.
        /// </summary>
        internal UnityWorkItem(ISession session, IQueue queue, WorkItemContainer workitem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(workitem, nameof(workitem));

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _childWorkItemService = ServiceProvider.GetRequiredService<IChildWorkItemService>();
            Session = (Session) session;
            // Name and raw item come straight from the container, so WorkItem needs no lookup for
            // this instance.
            Name = workitem.Name;
            _rawItem = workitem.RawWorkItem;
            // Goes through the Queue setter, which also fills statenum and lcnum from the queue,
            // so QueueID and LifeCycleID match the queue before the row is saved.
            Queue = queue;
            // The content ID, class ID and content type written here form the key that the data
            // access methods use to find this row again.
            dataObject.contentnum = workitem.ContentID;
            dataObject.contentclassnum = workitem.ClassID;
            dataObject.wfcontenttype = (long) workitem.ContentType;
            // Uses the data source's clock rather than the local machine's, so the transition time
            // matches the other database timestamps.
            TransitionDateTime = DataSource.GetDataSourceTime(session.DataSourceName);
        }

        // New object with data persisted not available
        internal UnityWorkItem(ISession session, workitemlcunavail workitemlcunavail)
        {
            // Rebuilds a live-style object from a row in the unavailable-items table, copying its
            // fields one by one into a fresh workitemlc.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(workitemlcunavail);

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _childWorkItemService = ServiceProvider.GetRequiredService<IChildWorkItemService>();
            Session = (Session) session;
            // A new workitemlc is created because the unavailable row is a different type. Name
            // and raw item stay unset, so WorkItem lazy-loads from the copied content key.
            dataObject = new workitemlc();
            dataObject.lcnum = workitemlcunavail.lcnum;
            dataObject.statenum = workitemlcunavail.statenum;
            dataObject.contentnum = workitemlcunavail.contentnum;
            dataObject.contentclassnum = workitemlcunavail.contentclassnum;
            dataObject.wfcontenttype = workitemlcunavail.wfcontenttype;
            dataObject.transdate = workitemlcunavail.transdate;
            dataObject.priority = workitemlcunavail.priority;
            dataObject.versionid = workitemlcunavail.versionid;
            dataObject.ownernum = workitemlcunavail.ownernum;
            dataObject.ownedstatus = workitemlcunavail.ownedstatus;
            dataObject.ownedsince = workitemlcunavail.ownedsince;
            dataObject.lastupdated = workitemlcunavail.lastupdated;
            dataObject.flags = workitemlcunavail.flags;
        }

        #endregion Construction

        #region Accessors

        /// <summary>
        /// Work Item Content ID
        /// </summary>
        public long WorkItemID => dataObject.contentnum;

        /// <summary>
        /// Work Item Class ID
        /// </summary>
        public long WorkItemClassID => dataObject.contentclassnum;

        /// <summary>
        /// Work Item ContentType: document or process
        /// </summary>
        public WorkItemType WorkItemType => (WorkItemType) dataObject.wfcontenttype;

        /// <summary>
        /// Gets the raw work item.
        /// </summary>
        /// <value>
        /// The work item.
        /// </value>
        public IWorkItem WorkItem
        {
            // Double-checked locking: the outer test skips the lock on most reads, and the inner
            // test stops two threads from both calling FindWorkItem. If the lookup fails, an error
            // is traced, null is returned, and the next read tries again because _rawItem is still
            // null.
            get
            {
                if (_rawItem == null)
                {
                    // Lazy Load
                    lock (_lock)
                    {
                        if (_rawItem == null)
                        {
                            // The lookup key is the row's content type, content ID and class ID,
                            // so these must already be set on dataObject.
                            IWorkItemMetaService metaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
                            _rawItem = metaService.FindWorkItem(Session, WorkItemType, WorkItemID, WorkItemClassID);
                            if (_rawItem == null)
                            {
                                // The trace names all three key values so that a missing item can
                                // be matched to its row.
                                var message = $"Content Type {WorkItemType} ID {WorkItemID} Class {WorkItemClassID} not found";
                                Trace(Session, WorkflowTraceLevel.Error, message);
                            }
                        }
                    }
                }

                return _rawItem;
            }
        }

        /// <summary>Gets or sets the name of the work item.</summary>
        /// <value>The name  of the work item.</value>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>Gets the life cycle identifier.</summary>
        /// <value>The life cycle identifier.</value>
        public long LifeCycleID
        {
            get { return dataObject.lcnum; }
            private set { dataObject.lcnum = value; }
        }

        /// <summary>Gets the queue.</summary>
        /// <value>The queue.</value>
        public IQueue Queue
        {
            // The queue is resolved from QueueID on first read and then cached. A provider result
            // of null throws InvalidOperationException instead of returning null.
            get
            {
                if (_queue == null)
                {
                    // Determine Queue by ID
                    _queue = _queueProvider.GetQueue(Session.DataSourceName, QueueID);
                    if (_queue == null)
                    {
                        throw new InvalidOperationException($"Queue {QueueID} not found");
                    }
                }

                return _queue;
            }

            // Assigns the cache first, then QueueID and LifeCycleID from the queue. The QueueID
            // setter moves the old statenum into _previousQueueID, which is how a queue move is
            // remembered.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(Queue));
                }
                _queue = value;
                QueueID = _queue.ID;
                LifeCycleID = _queue.LifeCycleID;
            }
        }

        /// <summary>
        /// Gets the queue identifier.
        /// </summary>
        /// <value>The queue identifier.</value>
        public long QueueID
        {
            get { return dataObject.statenum; }
            // Each assignment replaces the remembered previous queue, so after two moves only the
            // queue just before the last one is known.
            private set
            {
                _previousQueueID = dataObject.statenum;
                dataObject.statenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the transition date time.
        /// </summary>
        /// <value>The transition date time.</value>
        public DateTime TransitionDateTime
        {
            // Backed by transdate in the row; constructors that build a new row set it from the
            // data source time.
            get { return dataObject.transdate; }
            set { dataObject.transdate = value; }
        }

        /// <summary>
        /// Gets or sets the work Item priority.
        /// </summary>
        /// <value>
        /// The work item priority.
        /// </value>
        public long Priority
        {
            // Stored directly in the row; changes reach the database only through Save, Persist or
            // another update of the row.
            get { return dataObject.priority; }
            set { dataObject.priority = value; }
        }

        /// <summary>
        /// Gets the Timestamp when the item was owned.
        /// </summary>
        /// <value>The own time stamp.</value>
        public DateTime OwnedSince
        {
            get { return dataObject.ownedsince; }
            // Internal so that ownership can only be changed through ChangeOwnership and related
            // code in this assembly.
            internal set { dataObject.ownedsince = value; }
        }

        /// <summary>
        /// Gets the work Item's owner.
        /// </summary>
        /// <value>The work item's owner.</value>
        public User Owner => dataObject.ownernum <= 0 ? null : User.FromID(Session.DataSourceName, dataObject.ownernum);

        /// <summary>
        /// Gets the work item's owner identifier.
        /// </summary>
        /// <value>The work item's owner identifier.</value>
        public long OwnerID
        {
            // 0 means no owner; ChangeOwnership writes 0 on release. Owner treats any value of 0
            // or less as no user.
            get
            {
                return dataObject.ownernum;
            }

            internal set
            {
                dataObject.ownernum = value;
            }
        }

        /// <summary>
        /// Gets the work item's ownership status.
        /// </summary>
        /// <value>The work item's ownership status.</value>
        public OwnedStatus OwnedStatus
        {
            // Stored as a long in the row and cast to the enum on each read and write.
            get { return (OwnedStatus) dataObject.ownedstatus; }
            internal set { dataObject.ownedstatus = (long) value; }
        }

        /// <summary>
        /// Set only inside ChangeOwnership, so it reflects the owner before the last ownership
        /// change made through this instance.
        /// </summary>
        public long PreviousOwnerID => _previousOwnerID;

        /// <summary>
        /// Returns true if Item in LC is a parent item
        /// </summary>
        public bool IsParentItem => FlagUtility.IsFlagSet(dataObject.flags, WorkItemlcFlags.WorkItemIsLifecycleParent);

        #endregion Accessors

        #region Member methods

        /// <summary>
        /// Get the data object from the work item
        /// </summary>
        /// <returns>
        /// The data object.
        /// </returns>
        internal workitemlc GetDataObject()
        {
            // Hands the row to the data access layer in Save, ChangeOwnership and Persist.
            return dataObject;
        }

        #endregion Member methods

        #region Database methods

        /// <summary>
        /// Look up the work item in queue relationship based on Lifecycle.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The workitem.</param>
        /// <param name="lifecycle">Life Cycle</param>
        /// <returns></returns>
        public static UnityWorkItem Find(ISession session, IWorkItem workItem, ILifeCycle lifecycle)
        {
            // The session is not checked here; FindByLifecycleId checks it before any database
            // access.
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifecycle, nameof(lifecycle));

            var instance = FindByLifecycleId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, lifecycle.ID);
            // The caller's work item is attached only when the data access layer did not already
            // set one, which spares the later lazy FindWorkItem call.
            if (instance != null && instance._rawItem == null)
            {
                instance._rawItem = workItem;
            }
            return instance;
        }

        /// <summary>
        /// Look up the work item in queue relationship.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The workitem.</param>
        /// <param name="queue">The queue.</param>
        /// <returns></returns>
        public static UnityWorkItem Find(ISession session, IWorkItem workItem, IQueue queue)
        {
            // Same as the life-cycle overload, except that the row is located by queue ID instead
            // of life cycle ID.
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            // Returns null when the item is not in that queue; callers such as the ownership
            // helpers rely on that null.
            var instance = FindByQueueId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID);
            if (instance != null && instance._rawItem == null)
            {
                instance._rawItem = workItem;
            }
            return instance;
        }

        /// <summary>
        /// Finds the specified content.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="contentid">The page ID.</param>
        /// <param name="classid">The document ID.</param>
        /// <param name="contenttype">Type of the content.</param>
        /// <param name="queueid">The queue ID.</param>
        /// <returns></returns>
        public static UnityWorkItem FindByQueueId(ISession session, long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            // A null session throws here; the three numeric keys are passed through unchecked, so
            // a bad ID just yields no row.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            // Each call creates its own data access object bound to the session, and no connection
            // state is kept on this class.
            var dal = new GenericWFDataAccess(session);
            return dal.GetWorkItemInLifecycleByQueueId(contentid, classid, contenttype, queueid);
        }

        /// <summary>
        /// Finds the specified work item in the queue, given the lifecycle id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="contentid">The page ID.</param>
        /// <param name="classid">The document ID.</param>
        /// <param name="contenttype">The content type.</param>
        /// <param name="lifecycleid">The lifecycle ID.</param>
        /// <returns></returns>
        public static UnityWorkItem FindByLifecycleId(ISession session, long contentid, long classid, WorkItemType contenttype, long lifecycleid)
        {
            // Locates the item's row by life cycle ID rather than by queue ID.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(lifecycleid);

            var dal = new GenericWFDataAccess(session);
            return dal.GetWorkItemInLifecycleByLifecycleId(contentid, classid, contenttype, lifecycleid);
        }

        /// <summary>
        /// Finds all workitems.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The workitem.</param>
        /// <returns></returns>
        public static ICoreObjectList<UnityWorkItem> Find(ISession session, IWorkItem workItem)
        {
            // The session is checked later by the private Find overload, not here.
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // Returns every row for the item across all life cycles, and each row gets the
            // caller's work item if it has none yet.
            var workItemList = Find(session, workItem.ID, workItem.ClassID, workItem.WorkItemType);
            foreach (var unityWorkItem in workItemList)
            {
                if (unityWorkItem._rawItem == null)
                {
                    unityWorkItem._rawItem = workItem;
                }
            }
            return workItemList;
        }

        /// <summary>
        /// Container variant of the all-rows lookup; its session is cast to ISession for the
        /// private overload.
        /// </summary>
        internal static ICoreObjectList<UnityWorkItem> Find(WorkItemContainer container)
        {
            Guard.VerifyArgumentNotNull(container, nameof(container));

            var workItemList = Find((ISession) container.Session, container.ContentID, container.ClassID, container.ContentType);
            // A raw item is attached only when the container carries one; otherwise each row
            // lazy-loads its own copy on first use of WorkItem.
            if (container.RawWorkItem != null)
            {
                foreach (var unityWorkItem in workItemList)
                {
                    if (unityWorkItem._rawItem == null)
                    {
                        unityWorkItem._rawItem = container.RawWorkItem;
                    }
                }
            }
            return workItemList;
        }

        /// <summary>
        /// Shared core of the all-rows lookups; it returns rows from every life cycle that holds
        /// this content key.
        /// </summary>
        private static ICoreObjectList<UnityWorkItem> Find(ISession session, long contentid, long classid, WorkItemType contenttype)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var dal = new GenericWFDataAccess(session);
            return dal.GetWorkItemInLifecycleCollection(contentid, classid, contenttype);
        }

        /// <summary>
        /// Removes the specified work item from the queue's load balancing assignment data table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The work item.</param>
        /// <param name="queue">The queue.</param>
        /// <returns></returns>
        public static long RemoveQueueAssignments(ISession session, IWorkItem workItem, IQueue queue)
        {
            // Removes all load-balancing assignments for the item in one queue and returns the
            // count the data access layer reports.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            var dal = new GenericWFDataAccess(session);
            return dal.RemoveLoadBalanceAssignmentsForWorkItemInGenericQueue(
                workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID);
        }

        /// <summary>
        /// Removes the specific queue assignment.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The work item.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="assignmentid">The assignmentid.</param>
        /// <param name="assignmenttype">The assignmenttype.</param>
        /// <returns></returns>
        public static long RemoveSpecificQueueAssignment(ISession session, IWorkItem workItem, IQueue queue, 
            long assignmentid, LoadBalanceMemberType assignmenttype)
        {
            // Removes one assignment, identified by member ID and member type, rather than all of
            // the item's assignments in the queue.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(assignmentid);

            var dal = new GenericWFDataAccess(session);
            return dal.RemoveSpecificLoadBalanceAssignmentForWorkItemInGenericQueue(
                workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID, assignmentid, assignmenttype);
        }

        /// <summary>
        /// Get the load balanced assignments for this work item.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The work item.</param>
        /// <param name="queue">The queue.</param>
        /// <returns></returns>
        internal static IEnumerable<IWorkItemLoadBalanceAssignment> GetQueueAssignments(
            ISession session, IWorkItem workItem, IQueue queue)
        {
            // Reads the current assignment rows of the item in the given queue; the instance
            // overload passes this object's session, item and queue.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            var dal = new GenericWFDataAccess(session);
            return dal.GetLoadBalanceAssignmentsForWorkItemInGenericQueue(workItem, queue);
        }

        /// <summary>
        /// Makes the item unavailable by deleting it from the database
        /// and adding it to the unavailable items table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The work item.</param>
        internal static void MakeContentUnavailable(ISession session, IWorkItem workItem)
        {
            // For every life-cycle row of the item, a copy goes into the unavailable table and
            // then the live row is deleted. The insert comes first, so the row's data is saved
            // before it disappears.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // Collects rows from all life cycles, so the item becomes unavailable everywhere at
            // once.
            var collection = Find(session, workItem.ID, workItem.ClassID, workItem.WorkItemType);
            var dal = new GenericWFDataAccess(session);

            foreach (var obj in collection)
            {
                // WorkItemInLifecycleDeleted is built from the live row's data; its data object is
                // what gets inserted.
                var newunavail = new WorkItemInLifecycleDeleted((Meldanix.Core.Session)session, obj.dataObject);
                dal.Insert(newunavail.GetDataObject());
                dal.Delete(obj.dataObject);
            }
        }

        /// <summary>
        /// Gets the collection of work items in this life cycle that is owned by this user.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifecycleid">ID of the lifecycle.</param>
        /// <param name="usernum">ID of the User that owns the items.</param>
        /// <returns>An enumerator of the unity work items in the lifecycle that is owned by the user.</returns>
        public static IEnumerable<UnityWorkItem> GetWorkItemsInLifeCycleOwnedBy(ISession session, long lifecycleid, long usernum)
        {
            // Nothing is checked here. ChangeOwnership uses the result count to enforce the life
            // cycle's maximum number of owned items.
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lifecycleid);
            Guard.DoNotVerify(usernum);

            var dal = new GenericWFDataAccess(session);
            return dal.GetWorkItemsInLifeCycleOwnedBy(lifecycleid, usernum);
        }
        #endregion Database methods

        /// <summary>
        /// Writes the last owner for the queue the item just left. It needs PreviousQueue, so it is
        /// meant to run after the Queue setter has moved the item; the ownership check reads the
        /// current queue.
        /// </summary>
        internal void PersistOwnershipWhenLeavingQueue()
        {
            if (Queue.SupportsOwnership && OwnerID > 0L)
            {
                var dal = new GenericWFDataAccess(Session);
                // The owner and owned-since time recorded here are the values still on the row,
                // since Persist calls this before it releases ownership.
                dal.AddOrUpdateWorkItemLastOwner(WorkItemID, WorkItemClassID, WorkItemType, PreviousQueue.ID, OwnerID, OwnedSince);
            }
        }

        /// <summary>
        /// Inserts or updates the row. Insert reports success as a bool, and Update counts as
        /// success when at least one row changed.
        /// </summary>
        internal bool Save(bool newitem)
        {
            var dal = new GenericWFDataAccess(Session);
            var status = newitem ? dal.Insert(GetDataObject()) : dal.Update(GetDataObject()) > 0L;
            if (!status)
            {
                // Building the failure trace reads WorkItem and Queue, which may each trigger a
                // lazy lookup.
                Trace(Session, WorkflowTraceLevel.Error, "Failed to {0} Item {1} in Queue {2}", 
                    newitem ? "Insert" : "Update", WorkItem.IdentificationStringShort, Queue);
            }

            return status;
        }

        /// <summary>
        /// An assignment ID of 0 falls back to the queue's default recipient. An ID still at 0 or
        /// below is traced and returns false. An existing assignment returns true without adding a
        /// row, and otherwise a new assignment is saved and its result returned.
        /// </summary>
        internal static bool AddAssignment(ISession session, IWorkItem workItem, IQueue queue, long assignmentid)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(assignmentid);

            var status = false;

            // Example: with ID 0 and a default recipient whose ID is 42, the item is assigned to
            // 42; with no default recipient the ID stays 0 and the warning path runs.
            if (assignmentid == 0L)
            {
                assignmentid = queue.LoadBalanceConfiguration.DefaultRecipient?.ID ?? 0L;
            }

            if (assignmentid <= 0L)
            {
                Trace(session, WorkflowTraceLevel.Warning, "Work Item {0} in queue {1} invalid assignee '{2}' ID {3}", 
                    workItem.IdentificationStringShort, queue, queue.LoadBalanceMemberType, assignmentid);
            }
            else if (status = queue.IsWorkItemLoadBalancedToUserOrGroupOrRole(session, workItem, assignmentid))
            {
                // status is already true here from the check above, so an item that is already
                // assigned to this member counts as success.
                Trace(session, WorkflowTraceLevel.Info, "Work Item {0} in queue {1} already assigned to '{2}' ID {3}", 
                    workItem.IdentificationStringShort, queue, queue.LoadBalanceMemberType, assignmentid);
            }
            else
            {
                // The new assignment row ties the queue, the item and the member ID; Save(true)
                // inserts it.
                var newWorkItemLoadBalanceAssignment = new WorkItemLoadBalanceAssignment((Meldanix.Core.Session)session, queue, workItem, assignmentid);
                status = newWorkItemLoadBalanceAssignment.Save(true);
                if (!status)
                {
                    Trace(session, WorkflowTraceLevel.Warning, "Unable to assign Work Item {0} in queue {1} to '{2}' ID {3}", 
                        workItem.IdentificationStringShort, queue, queue.LoadBalanceMemberType, assignmentid);
                }
            }
            return status;
        }

        /// <summary>
        /// Instance form of AddAssignment; it uses this row's session, item and queue, so WorkItem
        /// and Queue may load lazily.
        /// </summary>
        internal bool AddAssignment(long assignmentid)
        {
            Guard.DoNotVerify(assignmentid);
            return AddAssignment(Session, WorkItem, Queue, assignmentid);
        }

        /// <summary>
        /// Removes this instance from its life cycle and queue. Cleanup specifies that along with it being
        /// removed, any optional cleanup is performed. For example, any pending load balance assignments
        /// should be removed as well.
        /// </summary>
        /// <param name="removeownershipandassignments">True to remove ownership and assignments.</param>
        /// <param name="removePersistProps">True to remove PersistProperties</param>
        /// <returns></returns>
        public bool Remove(bool removeownershipandassignments, bool removePersistProps)
        {
            // Steps run in this order: child-item updates, row removal, optional last-owner
            // record, assignment cleanup, property-bag cleanup, then exit logging and the OnExit
            // call.
            Trace(Session, "Remove WorkItemInLifecycle {0} (cleanup {1})", ToString(), removeownershipandassignments);

            // A parent item marks all of its child work items as auto-complete before it leaves
            // the life cycle.
            if (IsParentItem)
            {
                _childWorkItemService.MarkAllChildWorkItemsAsAutoComplete(Session, WorkItem);
            }
            // If this item is a child, its status in this life cycle becomes Discarded; the call
            // is made for every item, parent or not.
            _childWorkItemService.UpdateWorkItemStatusIfItIsAChild(Session, WorkItem, LifeCycleID, ChildWorkItemCompleteStatus.Discarded);

            bool status = false;
            var dal = new GenericWFDataAccess(Session);
            // Deletes the row for this life cycle; every later step that depends on a successful
            // removal keys off this status.
            status = dal.RemoveFromGenericLifecycle(WorkItemID, WorkItemClassID, WorkItemType, LifeCycleID);

            // When ownership is kept, the current owner and owned-since time are recorded against
            // this queue before the item leaves it.
            if (status && !removeownershipandassignments && Queue.SupportsOwnership && OwnerID > 0L)
            {
                dal.AddOrUpdateWorkItemLastOwner(WorkItemID, WorkItemClassID, WorkItemType, Queue.ID, OwnerID, OwnedSince);
            }

            // Assignments across the whole life cycle are cleared when cleanup is asked for, or
            // when the queue is load-balanced with any type other than ManualWithoutReassign.
            if (removeownershipandassignments || (Queue.IsLoadBalanced && (Queue.LoadBalanceType != LoadBalanceType.ManualWithoutReassign)))
            {
                // The queue IDs are read before RemoveAssignmentsInLC deletes the assignments, so
                // the list still names every queue that held one.
                var queuesIDs = dal.GetAllQueuesWhereItemIsAssignedInUnityLC((int) WorkItemType, WorkItemID, LifeCycleID);

                // A RemoveAll entry is logged for each of those queues only when the delete
                // actually removed at least one assignment.
                if (RemoveAssignmentsInLC())
                {
                    foreach (var lcQueueID in queuesIDs)
                    {
                        var lcQueue = _queueProvider.GetQueue(Session.DataSourceName, lcQueueID);
                        lcQueue.LogLoadBalancingAssignment(
                            Session, WorkItem, LoadBalancingOperations.RemoveAll, null, null);
                    }
                }
            }

            // Deleting the persistent property bag does not depend on whether the row removal
            // succeeded.
            if (removePersistProps)
            {
                ServiceProvider.GetRequiredService<IWorkItemPersistentPropertyBagDataAccess>()
                    .DeleteWorkItemPropertyBagContents(Session.DataSourceName, LifeCycleID, WorkItem);
            }

            // The exit log entry and the OnExit call happen only when the row was removed, and
            // they still use the cached or reloaded Queue.
            if (status)
            {
                Queue.LogWorkItemExitingQueue(Session, WorkItem, null);
                Queue.OnExit(Session, WorkItem);
            }

            return status;
        }

        /// <summary>
        /// Instance form of GetQueueAssignments. Each call queries the database again, so results
        /// reflect any changes made earlier in the same method.
        /// </summary>
        internal IEnumerable<IWorkItemLoadBalanceAssignment> GetQueueAssignments()
        {
            return GetQueueAssignments(Session, WorkItem, Queue);
        }

        /// <summary>
        /// Scope is the current queue (QueueID); RemoveAssignmentsInLC below covers every queue of
        /// the life cycle.
        /// </summary>
        internal bool RemoveAssignments()
        {
            var dal = new GenericWFDataAccess(Session);
            return dal.RemoveLoadBalanceAssignmentsForWorkItemInGenericQueue(
                WorkItemID, WorkItemClassID, WorkItemType, QueueID) > 0L;
        }

        /// <summary>
        /// Returns true only when at least one assignment row in the life cycle was deleted.
        /// </summary>
        internal bool RemoveAssignmentsInLC()
        {
            var dal = new GenericWFDataAccess(Session);
            return dal.RemoveLoadBalanceAssignmentsForWorkItemInGenericLC(
                WorkItemID, WorkItemClassID, WorkItemType, LifeCycleID) > 0L;
        }

        /// <summary>
        /// Does nothing for queues that are not load-balanced. Otherwise it optionally clears the
        /// queue's assignments, adds one for the next member, logs, rewrites keywords, and raises
        /// one assignment-changed event per current assignment.
        /// </summary>
        public void LoadBalance(bool keepExistingAssignments)
        {
            if (!Queue.IsLoadBalanced)
            {
                return;
            }

            // Clear existing assignment(s)
            if (!keepExistingAssignments)
            {
                // Clears only this queue's assignments; assignments in other queues of the life
                // cycle stay.
                RemoveAssignments();
            }

            // Determine the assigned member with sufficient assignments
            var loadBalanceMemberService = ServiceProvider.GetRequiredService<IQueueLoadBalanceService>();
            // The service picks the member from the queue and this item. When it returns null, no
            // assignment is added, but keywords, events and logging still run for any existing
            // assignments.
            var nextLoadBalanceMember = loadBalanceMemberService.GetNextLoadBalanceMemberAssignment(Session, Queue, this);

            // Add the assignment
            if (nextLoadBalanceMember != null)
            {
                // The trace below runs whether or not AddAssignment reported success; member types
                // other than User or UserGroup get no trace.
                AddAssignment(nextLoadBalanceMember.ID);
                if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.User)
                {
                    Trace(Session,
                        "Assigning work item " + WorkItem.IdentificationStringShort + " in queue " + Queue.ToIDNameString() + " to user " + nextLoadBalanceMember.ToIDNameString());
                }
                else if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup)
                {
                    Trace(Session,
                        "Assigning work item " + WorkItem.IdentificationStringShort + " in queue " + Queue.ToIDNameString() + " to user group " + nextLoadBalanceMember.ToIDNameString());
                }
            }

            // The RemoveAll entry is written after the new assignment exists and before the Add
            // entry. Example: clearing and then assigning member 7 logs RemoveAll followed by Add
            // [7].
            if (!keepExistingAssignments)
            {
                Queue.LogLoadBalancingAssignment(Session, WorkItem, LoadBalancingOperations.RemoveAll, null, null);
            }

            // Update keywords
            UpdateLoadBalancingAssignmentKeywords();

            // Send 'Assignment Changed' Event Callback and Log Assignment
            var allAssignments = GetQueueAssignments();
            // One assignment-changed event is raised per assignment, including assignments that
            // existed before this call.
            foreach (var assignment in allAssignments)
            {
                var e = new AssignmentChangedEvent(Session, WorkItem, Queue, assignment.AssignmentID);
                WorkflowEvent.ExecuteQueueEvent(Session, WorkItem, new TaskExecutorSettings(),
                    Queue, (QueueWorkflowEventCategory)e.WorkflowEventCategory, e.Callback);
            }

            // Count enumerates the result a second time; the Add entry lists every current
            // assignment ID and is skipped when there are none.
            if (allAssignments.Count() > 0)
            {
                IEnumerable<long> newAssignmentsIDs = allAssignments.Select(wia => wia.AssignmentID);
                Queue.LogLoadBalancingAssignment(Session, WorkItem, LoadBalancingOperations.Add, newAssignmentsIDs, null);
            }
        }

        /// <summary>
        /// ReassignAll clears every assignment in the queue before adding the new member.
        /// ReassignSingle with an existing ID above 0 deletes that one assignment first. In every
        /// mode a new member ID above 0 is added, and outside ReassignAll this is skipped if the
        /// member is already assigned.
        /// </summary>
        public void Reassign(long existingmemberid, long newmemberid, ReassignType reassigntype)
        {
            Guard.DoNotVerify(existingmemberid);
            Guard.DoNotVerify(newmemberid);

            if (reassigntype == ReassignType.ReassignAll)
            {
                // Clears only this queue's assignments, then logs a RemoveAll so the log matches
                // the table.
                RemoveAssignments();
                // Log unassignment
                Queue.LogLoadBalancingAssignment(Session, WorkItem, LoadBalancingOperations.RemoveAll, null, null);
            }
            else
            {
                // Copied into a list so the deleted assignment can be removed from it before the
                // duplicate check below.
                var currentAssignments = new List<IWorkItemLoadBalanceAssignment>(GetQueueAssignments());

                if ((reassigntype == ReassignType.ReassignSingle)
                    && (existingmemberid > 0L))
                {
                    // Delete the old assignment
                    var wiassign = currentAssignments.Where(wia => wia.AssignmentID == existingmemberid).FirstOrDefault();
                    // A missing old assignment is an error only for ManualWithoutReassign queues;
                    // otherwise the call goes on and still adds the new member.
                    if (wiassign == null)
                    {
                        if (Queue.LoadBalanceType == LoadBalanceType.ManualWithoutReassign)
                        {
                            throw new MeldanixException(
                                string.Format("The workitem[Content: {0}; ID: {1}; Class: {2}] is not currently assigned to assignee ID {3}", WorkItemType, WorkItemID, WorkItemClassID, existingmemberid),
                                    "LBERR_ITEM_NOT_ASSIGNED_TO", 0L);
                        }
                    }
                    else
                    {
                        WorkItemLoadBalanceAssignment.Delete(Session, this, existingmemberid);
                        // Dropped from the local list so that the duplicate check sees the
                        // deletion. Example: reassigning member 5 to member 5 deletes and then
                        // re-adds 5 rather than returning early.
                        currentAssignments.Remove(wiassign);
                        Queue.LogLoadBalancingAssignment(Session, WorkItem, LoadBalancingOperations.Remove, null, new []{ existingmemberid });
                    }
                }

                // Add the new assignment
                if (newmemberid > 0L)
                {
                    // Make sure the new assignment doesn't already exist
                    var candidate = currentAssignments.Where(wia => wia.AssignmentID == newmemberid).FirstOrDefault();
                    // An existing assignment for the new member ends the call here, which also
                    // skips the event and the keyword update.
                    if (candidate != null)
                    {
                        return;
                    }
                }
            }

            // With ReassignAll, no duplicate check is needed because all of the queue's
            // assignments were just removed.
            if (newmemberid > 0L)
            {
                // A new assignment row for this item in its queue; the log entry and the
                // assignment-changed event follow it.
                var item = new WorkItemLoadBalanceAssignment(Session, this, newmemberid);
                item.Save(true);
                Queue.LogLoadBalancingAssignment(Session, WorkItem, LoadBalancingOperations.Add, new []{ newmemberid }, null);

                // Send 'Assignment Changed' Event Callback and Log Assignment
                var e = new AssignmentChangedEvent(Session, WorkItem, Queue, newmemberid);
                WorkflowEvent.ExecuteQueueEvent(Session, WorkItem, new TaskExecutorSettings(),
                    Queue, (QueueWorkflowEventCategory)e.WorkflowEventCategory, e.Callback);
            }

            // Update Keywords and Documents Load Balancing Information
            UpdateLoadBalancingAssignmentKeywords();
        }

        /// <summary>
        /// Each enumeration queries the assignments again and projects their names.
        /// </summary>
        public IEnumerable<string> LoadBalancingAssigneeNames => GetQueueAssignments().Select(o => o.AssignmentName);

        /// <summary>
        /// Updates the load balancing assignment keywords.
        /// </summary>
        protected void UpdateLoadBalancingAssignmentKeywords()
        {
            // Runs only when the queue is set to write assigned-to keywords and the document's
            // type carries that keyword type.
            if (Queue.DoesLoadBalancerModifyKeywords
                && WorkflowUtils.IsKeywordTypeOnDocument(WorkItem, Queue.LoadBalanceAssignedToKeywordTypeID))
            {
                // Existing assigned-to keywords are blanked first, so after the inserts the
                // document holds exactly the current assignees.
                var isKeywordDeleted = DeleteAllExistingLoadBalancingAssignmentKeywords(Session, WorkItem, Queue);
                var isKeywordInserted = false;

                var assignedItems = GetQueueAssignments();
                if (assignedItems.Count() > 0)
                {
                    Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(Queue.LoadBalanceAssignedToKeywordTypeID);

                    // Insert keywords
                    foreach (WorkItemLoadBalanceAssignment assignedItem in assignedItems)
                    {
                        // Insertion is reported per assignee; one success is enough to require
                        // storing the metadata.
                        if (Queue.InsertLoadBalancedAssigneeKeyword(Session, WorkItem, assignedItem.AssignmentID, false))
                        {
                            isKeywordInserted = true;
                        }
                    }
                }

                // Metadata is stored, with strict data-type validation, only when a keyword was
                // blanked or inserted; otherwise nothing is written.
                if (isKeywordDeleted || isKeywordInserted)
                {
                    WorkItem.StoreMetadata(StoreMetadataValidationOptions.ApplyStrictDataTypeValidation);
                }
            }
        }

        /// <summary>
        /// Deletes all existing load balancing assignment keywords.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The work item.</param>
        /// <param name="queue">The queue.</param>
        /// <returns></returns>
        protected static bool DeleteAllExistingLoadBalancingAssignmentKeywords(ISession session, IWorkItem workItem, IQueue queue)
        {
            // Returns false for items that do not carry keywords, so non-document items never
            // trigger a metadata store.
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(workItem);
            Guard.DoNotVerify(queue);

            if (!(workItem is IWorkItemWithKeywords docWorkItem))
            {
                return false;
            }

            var modified = false;
            var loadBalanceAssignedToKeywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, queue.LoadBalanceAssignedToKeywordTypeID);
            foreach (Keyword keyword in docWorkItem.GetKeywordsOfType(loadBalanceAssignedToKeywordType))
            {
                // Each keyword of the assigned-to type is blanked rather than removed. modified
                // turns true once such a keyword exists, even if its value was already blank.
                keyword.SetBlank();
                modified = true;
            }
            return modified;
        }

        /// <summary>
        /// True only when the item has an owner above 0 that differs from the session user. A
        /// missing row traces an error and returns false.
        /// </summary>
        public static bool OwnedByAnotherUser(Meldanix.Core.Session session, IWorkItem workItem, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            var status = false;
            // Looked up fresh from the database, so the answer reflects the stored owner rather
            // than any instance already in memory.
            var wilc = FindByQueueId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID);
            if (wilc == null)
            {
                Trace(session, WorkflowTraceLevel.Error, "OwnedByAnotherUser: Content {0} not found in Queue {1}", workItem, queue);
            }
            else
            {
                // Owned by OwnerNum > 0 and a user other than current session
                status = (wilc.OwnerID > 0L) && (wilc.OwnerID != session.User.ID);

                // Trace if failed
                if (!status)
                {
                    // This warning is traced for every false result, including items that have no
                    // owner or are owned by the caller.
                    Trace(session, WorkflowTraceLevel.Warning, "OwnedByAnotherUser=False: Content {0} in Queue {1} owned by {2}", workItem, queue, wilc.OwnerID);
                }
            }
            return status;
        }

        public static bool OwnedByCurrentUser(ISession session, IWorkItem workItem, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            var status = false;
            var wilc = FindByQueueId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID);
            if (wilc == null)
            {
                Trace(session, WorkflowTraceLevel.Error, "OwnedByCurrentUser: Content {0} not found in Queue {1}", workItem, queue);
            }
            else
            {
                // Compares against session.UserID, so an unowned item (owner 0) is reported as
                // owned by the current user only when the session user ID is also 0.
                status = wilc.OwnerID == session.UserID;

                // Trace if failed
                if (!status)
                {
                    Trace(session, WorkflowTraceLevel.Warning, "OwnedByCurrentUser=False: Content {0} in Queue {1} owned by {2}", workItem, queue, wilc.OwnerID);
                }
            }
            return status;
        }

        /// <summary>
        /// Returns true whenever the row exists, even when the item has no owner; owner is then
        /// null.
        /// </summary>
        public static bool TryGetOwner(ISession session, IWorkItem workItem, IQueue queue, out User owner)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            var status = false;
            owner = null;
            var wilc = FindByQueueId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID);
            if (wilc == null)
            {
                Trace(session, WorkflowTraceLevel.Error, "TryGetOwner: Content {0} not found in Queue {1}", workItem, queue);
            }
            else
            {
                // Owner yields null when the stored owner number is 0 or less.
                owner = wilc.Owner;
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Finds the row in the given queue and delegates to the instance method; a missing row
        /// throws InvalidOperationException rather than returning a result.
        /// </summary>
        public static OwnershipOperationResult TakeOwnership(
            ISession session, long contentid, long classid, WorkItemType contenttype, long queueid, bool respectMaxOwnedNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            var instance = FindByQueueId(session, contentid, classid, contenttype, queueid);
            if (instance == null)
            {
                throw new InvalidOperationException($"Take Ownership Failed: Work Item {contentid} {classid} {contenttype} not found in Queue {queueid}");
            }
            return instance.TakeOwnership(respectMaxOwnedNum);
        }

        public static OwnershipOperationResult TakeOwnership(
            ISession session, IWorkItem workItem, long queueid, bool respectMaxOwnedNum)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(queueid);

            // Unpacks the work item's ID, class and type into the key-based overload.
            return TakeOwnership(
                session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queueid, respectMaxOwnedNum);
        }

        /// <summary>
        /// Takes ownership only when the item has no owner above 0. A queue without ownership, or
        /// an item the caller already owns, reports QueueNotOwned without writing anything. An item
        /// owned by someone else reports OwnedByOtherUser.
        /// </summary>
        public OwnershipOperationResult TakeOwnership(bool respectMaxOwnedNum)
        {
            var msg = OwnershipOperationResult.OperationSuccessful;

            if (!Queue.SupportsOwnership)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Take {0} Ownership: - Lifecycle {1} does not support Ownership",
                    ToString(), LifeCycleID);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (OwnerID == Session.User.ID)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Take {0} Ownership: already Owned by {1}", ToString(), Session.User.ID);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if ((OwnerID > 0L) && (OwnerID != Session.User.ID))
            {
                Trace(Session, WorkflowTraceLevel.Warning, "Take {0} Ownership by {1} Failed: Owned by {2}", ToString(), Session.User.ID, OwnerID);
                msg = OwnershipOperationResult.OwnedByOtherUser;
            }
            else
            {
                // Ownership goes to the session user with status Owned. Privileges are not checked
                // here, and the owned-items limit is checked only when respectMaxOwnedNum is true.
                msg = ChangeOwnership(Session.User.ID, OwnedStatus.Owned, respectMaxOwnedNum, false);
            }

            return msg;
        }

        /// <summary>
        /// Static form of SuspendOwnership; a row missing from the queue throws.
        /// </summary>
        public static OwnershipOperationResult SuspendOwnership(
            ISession session, long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            var instance = FindByQueueId(session, contentid, classid, contenttype, queueid);
            if (instance == null)
            {
                throw new InvalidOperationException($"Suspend Failed: Work Item {contentid} {classid} {contenttype} not found in Queue {queueid}");
            }
            return instance.SuspendOwnership();
        }

        /// <summary>
        /// Suspends only the caller's own item while its status is Owned; every other case returns
        /// the matching result code without a database write.
        /// </summary>
        public OwnershipOperationResult SuspendOwnership()
        {
            var msg = OwnershipOperationResult.OperationSuccessful;

            if (!Queue.SupportsOwnership)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Suspend {0} Ownership: - Lifecycle {1} does not support Ownership",
                    ToString(), LifeCycleID);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (OwnerID == 0L)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Suspend {0} Ownership: - No Owner",
                    ToString(), LifeCycleID);
                msg = OwnershipOperationResult.NoOwner;
            }
            else if (OwnerID != Session.User.ID)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "Suspend {0} Ownership by {1} Failed: Owned by {2}", ToString(), Session.User.ID, OwnerID);
                msg = OwnershipOperationResult.OwnedByOtherUser;
            }
            else if (OwnedStatus != OwnedStatus.Owned)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "Suspend {0} Ownership by {1} Failed: Invalid Status {2}", ToString(), Session.User.ID, OwnedStatus);
                msg = OwnershipOperationResult.InvalidOwnedStatus;
            }
            else
            {
                // The owner stays the same, so ChangeOwnership keeps OwnedSince and changes only
                // the status.
                msg = ChangeOwnership(Session.User.ID, OwnedStatus.Suspended, false, false);
            }

            return msg;
        }

        /// <summary>
        /// Static form of RestoreOwnership; a row missing from the queue throws.
        /// </summary>
        public static OwnershipOperationResult RestoreOwnership(
            ISession session, long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            var instance = FindByQueueId(session, contentid, classid, contenttype, queueid);
            if (instance == null)
            {
                throw new InvalidOperationException($"Restore Failed: Work Item {contentid} {classid} {contenttype} not found in Queue {queueid}");
            }
            return instance.RestoreOwnership();
        }

        /// <summary>
        /// Mirror of SuspendOwnership: it requires the caller to be the owner and the status to be
        /// Suspended, and sets the status back to Owned.
        /// </summary>
        public OwnershipOperationResult RestoreOwnership()
        {
            var msg = OwnershipOperationResult.OperationSuccessful;

            if (!Queue.SupportsOwnership)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Restore {0} Ownership: - Lifecycle {1} does not support Ownership",
                    ToString(), LifeCycleID);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (OwnerID == 0L)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Restore {0} Ownership: - No Owner",
                    ToString(), LifeCycleID);
                msg = OwnershipOperationResult.NoOwner;
            }
            else if (OwnerID != Session.User.ID)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "Restore {0} Ownership by {1} Failed: Owned by {2}", ToString(), Session.User.ID, OwnerID);
                msg = OwnershipOperationResult.OwnedByOtherUser;
            }
            else if (OwnedStatus != OwnedStatus.Suspended)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "Restore {0} Ownership by {1} Failed: Invalid Status {2}", ToString(), Session.User.ID, OwnedStatus);
                msg = OwnershipOperationResult.InvalidOwnedStatus;
            }
            else
            {
                msg = ChangeOwnership(Session.User.ID, OwnedStatus.Owned, false, false);
            }

            return msg;
        }

        /// <summary>
        /// Static form of ReleaseOwnership; anyowner is passed through unchanged.
        /// </summary>
        public static OwnershipOperationResult ReleaseOwnership(
            ISession session, long contentid, long classid, WorkItemType contenttype, long queueid, bool anyowner)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            var instance = FindByQueueId(session, contentid, classid, contenttype, queueid);
            if (instance == null)
            {
                throw new InvalidOperationException($"Restore Failed: Work Item {contentid} {classid} {contenttype} not found in Queue {queueid}");
            }
            return instance.ReleaseOwnership(anyowner);
        }

        /// <summary>
        /// Counts as already released only when the owner is 0 and the status is Released. Without
        /// anyowner, any owner other than the caller fails. Example: owner 0 with status Owned and
        /// anyowner false returns OwnedByOtherUser.
        /// </summary>
        public OwnershipOperationResult ReleaseOwnership(bool anyowner)
        {
            var msg = OwnershipOperationResult.OperationSuccessful;

            if (!Queue.SupportsOwnership)
            {
                Trace(Session, WorkflowTraceLevel.Info,
                    "Release {0} Ownership: - Lifecycle {1} does not support Ownership",
                    ToString(), LifeCycleID);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (OwnerID == 0L && OwnedStatus == OwnedStatus.Released)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Release {0} Ownership: already Released", ToString());
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (!anyowner && OwnerID != Session.User.ID)
            {
                Trace(Session, WorkflowTraceLevel.Warning,
                    "Release {0} Ownership by {1} Failed: Owned by {2}, Status {3}", ToString(), Session.User.ID, OwnerID, OwnedStatus);
                msg = OwnershipOperationResult.OwnedByOtherUser;
            }
            else
            {
                // Release sets the owner to 0 and the status to Released, which also resets
                // OwnedSince to the empty time in ChangeOwnership.
                msg = ChangeOwnership(0L, OwnedStatus.Released, false, false);
            }

            return msg;
        }

        /// <summary>
        /// Static form of ChangeOwnership; it finds the row by queue and throws when the row is
        /// missing.
        /// </summary>
        public static OwnershipOperationResult ChangeOwnership(ISession session,
            long contentid,
            long classid,
            WorkItemType contenttype,
            long queueid,
            long newOwnerNum,
            OwnedStatus newStatus,
            bool respectMaxOwnedNum,
            bool respectUserPrivilege)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);
            Guard.DoNotVerify(newOwnerNum);

            var instance = FindByQueueId(session, contentid, classid, contenttype, queueid);
            if (instance == null)
            {
                throw new InvalidOperationException($"Change Ownership Failed: Work Item {contentid} {classid} {contenttype} not found");
            }
            return instance.ChangeOwnership(newOwnerNum, newStatus, respectMaxOwnedNum, respectUserPrivilege);
        }

        /// <summary>
        /// Checks queue support, then whether anything changes, then privilege, then the
        /// owned-items limit. Only after all pass does it write the row, log the change and raise
        /// the ownership-changed event.
        /// </summary>
        public OwnershipOperationResult ChangeOwnership(long newOwnerNum,
            OwnedStatus newStatus,
            bool respectMaxOwnedNum,
            bool respectUserPrivilege)
        {
            Guard.DoNotVerify(newOwnerNum);

            var msg = OwnershipOperationResult.OperationSuccessful;
            if (!Queue.SupportsOwnership)
            {
                Trace(Session, WorkflowTraceLevel.Info,
                    "Change Ownership Failed: Work Item {0} in Queue {1} - Lifecycle {2} does not support Ownership",
                    WorkItem.IdentificationStringShort, Queue, LifeCycleID);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (newOwnerNum == OwnerID && newStatus == OwnedStatus)
            {
                Trace(Session, WorkflowTraceLevel.Info, "Work Item {0} in Queue {1}: Owner {2} and Status {3} unchanged",
                    WorkItem.IdentificationStringShort, Queue, OwnerID, OwnedStatus);
                msg = OwnershipOperationResult.QueueNotOwned;
            }
            else if (respectUserPrivilege && !FlagUtility.IsFlagSet(Queue.GetPrivileges(Session), QueuePrivileges.Owner))
            {
                Trace(Session, WorkflowTraceLevel.Info,
                    "Change Ownership Failed: Work Item {0} in Queue {1} - insufficient privilege",
                    WorkItem.IdentificationStringShort, Queue);
                msg = OwnershipOperationResult.PrivilegeInsufficient;
            }
            else
            {
                var updatedb = true;
                // The limit applies only when the target status is Owned or Suspended and a
                // positive maximum is set. Example: a limit of 5 with the new owner already
                // holding 5 items in the life cycle gives LimitExceeded.
                if (respectMaxOwnedNum &&
                    ((newStatus == OwnedStatus.Owned) || (newStatus == OwnedStatus.Suspended)))
                {
                    if ((Queue.LifeCycle.MaximumNumberOfItemsCanBeOwned > 0L) &&
                        (GetWorkItemsInLifeCycleOwnedBy(Session, LifeCycleID, newOwnerNum).Count() >= Queue.LifeCycle.MaximumNumberOfItemsCanBeOwned))
                    {
                        Trace(Session, WorkflowTraceLevel.Warning,
                            "Change Ownership Failed: Work Item {0} in Queue {1} - would exceed LifeCycle {2} limit ({3}) for User {4}"
                            , WorkItem.IdentificationStringShort, Queue, Queue.LifeCycle, Queue.LifeCycle.MaximumNumberOfItemsCanBeOwned, newOwnerNum);

                        updatedb = false;
                        msg = OwnershipOperationResult.LimitExceeded;
                    }
                }

                if (updatedb)
                {
                    // A single data source timestamp serves as both the new owned-since time and
                    // the log entry's time.
                    var currentDate = DataSource.GetDataSourceTime(Session.DataSourceName);
                    var ownedSince = OwnedSince;
                    // OwnedSince changes only with the owner: 0 gets the empty time and a new
                    // owner gets the current time. A status-only change, such as suspending, keeps
                    // the original timestamp.
                    if (OwnerID != newOwnerNum)
                    {
                        if (newOwnerNum == 0L)
                        {
                            ownedSince = BelviZaEmptyTime.Value;
                        }
                        else
                        {
                            ownedSince = currentDate;
                        }
                    }

                    // The previous owner and status are captured before the fields are
                    // overwritten; the log classification below compares against them.
                    _previousOwnerID = OwnerID;
                    var previousOwnedStatus = OwnedStatus;
                    OwnerID = newOwnerNum;
                    OwnedStatus = newStatus;
                    OwnedSince = ownedSince;

                    var dal = new GenericWFDataAccess(Session);
                    // One row is expected. Any other count is traced, but a count above 0 still
                    // goes on to logging and the event.
                    var count = dal.Update(GetDataObject());
                    if (count != 1L)
                    {
                        Trace(Session, WorkflowTraceLevel.Error, "WorkItemInLifecycle {0}: {1} Rows Updated", ToString(), count);
                    }
                    if (count > 0L)
                    {
                        //  WorkItem Ownership Changed Event
                        var lFlags = (long) LogOperationCodes.OwnershipChanged;
                        // The default name and flags cover changes made on behalf of another user;
                        // the specific names below apply only when the session user becomes the
                        // owner.
                        var objectName = "ChangeOwnership";
                        if (newOwnerNum == Session.User.ID)
                        {
                            // Example: user 12 taking an unowned item gives TakeOwnership with the
                            // ItemTaken flag added to OwnershipChanged.
                            if (_previousOwnerID == 0L)
                            {
                                objectName = "TakeOwnership";
                                lFlags |= (long) LogOperationCodes.ItemTaken;
                            }
                            else if (newOwnerNum == 0L)
                            {
                                objectName = "ReleaseOwnership";
                                lFlags |= (long) LogOperationCodes.ItemReleased;
                            }
                            else if ((previousOwnedStatus == OwnedStatus.Owned) && (newStatus == OwnedStatus.Suspended))
                            {
                                objectName = "SuspendWorkitem";
                                lFlags |= (long) LogOperationCodes.ItemSuspended;
                            }
                            else if ((previousOwnedStatus == OwnedStatus.Suspended) && (newStatus == OwnedStatus.Owned))
                            {
                                objectName = "RestoreWorkitem";
                                lFlags |= (long) LogOperationCodes.ItemRestored;
                            }
                        }

                        // The new status goes in as the object number, and the previous and new
                        // owner IDs as the two parameters, which LogOwnershipOperation turns into
                        // user names.
                        LogOwnershipOperation(currentDate, lFlags, (int) newStatus, _previousOwnerID, newOwnerNum, objectName);

                        // Forward the Work Item
                        var e = new OwnershipChangedEvent(this);
                        // The ownership-changed queue event runs after the row update and the log
                        // entry, so any tasks it runs see the new owner.
                        var status = WorkflowEvent.ExecuteQueueEvent(Session, WorkItem,
                            new TaskExecutorSettings(), Queue, (QueueWorkflowEventCategory)e.WorkflowEventCategory, e.Callback);

                        // When the event has no task list, or completes with True or None, the
                        // method reports OperationSuccessful.
                        if ((status == ExecutionResult.NoTaskListForEvent) || (status == ExecutionResult.True) ||
                            (status == ExecutionResult.None))
                        {
                            msg = OwnershipOperationResult.OperationSuccessful;
                        }
                    }
                }
            }
            return msg;
        }

        /// <summary>
        /// Used in trace messages; it reads only row fields, so it never triggers a lazy load.
        /// </summary>
        public override string ToString()
        {
            return $"Type {WorkItemType} id {WorkItemID} class {WorkItemClassID} LC {LifeCycleID} Queue {QueueID}";
        }

        // Private HELPER Method to Log Ownership Operation
        private void LogOwnershipOperation(
            DateTime operationTime,
            long lFlags,
            long objNum,
            long param1,
            long param2,
            string objectName)
        {
            // Writes one transaction log entry for this item's life cycle, queue and content key.
            Guard.DoNotVerify(lFlags);
            Guard.DoNotVerify(objNum);
            Guard.DoNotVerify(param1);
            Guard.DoNotVerify(param2);
            Guard.DoNotVerify(objectName);
            var logService = ServiceProvider.GetRequiredService<ITransactionLogService>();

            // With the OwnershipChanged flag set, a localized description names the from and to
            // users. IDs of 0 or less become the localized "none" text, in the server log locale
            // rather than the session's locale.
            if ((lFlags & (long) LogOperationCodes.OwnershipChanged) > 0L)
            {
                var fromName = param1 <= 0L ? null : UserInfo.FromID(Session, param1);
                var toName = param2 <= 0L ? null : UserInfo.FromID(Session, param2);
                var locale = SystemProperties.GetSystemProperties(Session.DataSourceName).ServerLogLocale;
                var name1 = fromName == null ? Meldanix.Localization.Strings.GetString("STR_RC_NONE", locale) : fromName.Name;
                var name2 = toName == null ? Meldanix.Localization.Strings.GetString("STR_RC_NONE", locale) : toName.Name;

                var description = Meldanix.Localization.Strings.GetString("STR_RC_OWNERSHIPCHANGEDFROM", locale, name1, name2);
                // The description is passed along with the raw IDs, so the entry holds both names
                // and numbers.
                logService.CreateEntryWithSpecDate(Session, LifeCycleID, QueueID, WorkItemID,
                    WorkItemClassID, WorkItemType, operationTime, ObjectType.UserUnity, objNum, objectName, param1,
                    param2, lFlags, description, false);
            }
            else
            {
                logService.CreateEntryWithSpecDate(Session, LifeCycleID, QueueID, WorkItemID,
                    WorkItemClassID, WorkItemType, operationTime, ObjectType.UserUnity, objNum, objectName, param1,
                    param2, lFlags, null, false);
            }
        }

        /// <summary>
        /// Verbose trace. Both overloads tag the write with the Document work item type as their
        /// category, whatever the item's actual type.
        /// </summary>
        private static void Trace(ISession session, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, (int) WorkItemType.Document, message, args);
        }

        /// <summary>
        /// Same as the verbose overload, but with a caller-chosen level.
        /// </summary>
        private static void Trace(ISession session, WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            WorkflowTrace.GetWorkflowTrace(session).Write(level, (int) WorkItemType.Document, message, args);
        }

        #region Meldanix.Workflow.IWorkItemInQueue Members

        /// <summary>
        /// Loads the previous queue on each read, without caching; it returns null when no earlier
        /// queue ID above 0 was recorded.
        /// </summary>
        public IQueue PreviousQueue => _previousQueueID <= 0 ? null : _queueProvider.GetQueue(Session.DataSourceName, _previousQueueID);

        /// <summary>
        /// Writes the row after a queue change. With alreadyinlifecycle it updates the row and
        /// records the last owner for the queue just left; otherwise it inserts a new row. Either
        /// way, an ownership-supporting queue then releases the item.
        /// </summary>
        public void Persist(bool alreadyinlifecycle)
        {
            var metaDAL = new GenericWFDataAccess(Session);
            if (alreadyinlifecycle)
            {
                // A failed update is traced but does not stop the last-owner record or the release
                // below.
                if (!metaDAL.UpdateWorkItemInLifecycle(this))
                {
                    Trace(Session, WorkflowTraceLevel.Error, "WorkItemInLifecycle {0}: Update failed", ToString());
                }
                // Must run before the release at the end, since it reads the owner and owned-since
                // values still on the row.
                PersistOwnershipWhenLeavingQueue();
                Trace(Session, "Moved content {0} from queue {1} to queue {2}", WorkItem.IdentificationStringShort, PreviousQueue, Queue);
            }
            else
            {
                metaDAL.Insert(GetDataObject());
                // WorkItem may be null here when the lazy lookup fails, so the trace falls back to
                // a placeholder.
                Trace(Session, "Added content {0} to queue {1}", WorkItem == null ? "????" : WorkItem.IdentificationStringShort, Queue);
            }
            if (Queue.SupportsOwnership)
            {
                // Every item entering an ownership-supporting queue starts unowned. If it is
                // already unowned and Released, ChangeOwnership returns without a write.
                ChangeOwnership(0L, OwnedStatus.Released, false, false);
            }
        }

        #endregion Meldanix.Workflow.IWorkItemInQueue Members
    }
}
