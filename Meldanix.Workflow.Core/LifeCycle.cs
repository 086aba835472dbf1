/*
 * Base class for one workflow lifecycle read from a lifecycle row. It exposes the row's columns
 * and flag bits as properties, and it combines injected providers to answer queue, calendar,
 * organizational chart and layout requests. Subclasses supply everything that depends on how work
 * items are stored. The queue list is built once from the data-source cache and then reused under
 * _lock, and the initial queue is resolved on first read. Removing an item takes one of two paths
 * chosen by the unity flag: a unity work item removes itself, while the legacy path deletes rows,
 * clears related data, logs per queue and runs queue exit hooks before raising the leave event.
 */
using Schema = FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Data.Legacy;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WFLogs;
using Session = Meldanix.Core.Session;
using ISession = Meldanix.ISession;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Only derived classes create instances. Every dependency is checked for null in the
    /// constructor, so members use them without further checks.
    /// </summary>
    internal abstract class LifeCycle : WFCoreDataObjectContainer<Schema.lifecycle>, ILifeCycle
    {
        private readonly IQueueProvider _queueProvider;
        private readonly ILifeCycleGraphicalLayoutProvider _lifeCycleGraphicalLayoutProvider;
        private readonly IOrganizationalChartDataAccess _organizationalChartDataAccess;
        private readonly ICalendarDataAccess _calendarDataAccess;
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;
        private readonly Meldanix.Workflow.Internal.IDataSourceCache _dataSourceCache;

        /// <summary>
        /// Cached result of GetQueues(). It stays null until the first call and is then kept for
        /// this object's lifetime. Only GetQueues assigns it, so queue links changed later are not
        /// picked up by this instance.
        /// </summary>
        private ICoreObjectList<IQueue> _allQueues;
        /// <summary>
        /// Resolved on the first read of InitialQueue from the row's initialstatenum.
        /// PublicationOnly lets concurrent first readers each run the lookup and keeps the first
        /// result. It does not cache an exception, so a failed lookup is tried again on the next
        /// read.
        /// </summary>
        private Lazy<IQueue> _initialQueue;

        /// <summary>
        /// Guards the one-time build of _allQueues. It is protected so that derived classes can
        /// lock on the same object.
        /// </summary>
        protected readonly object _lock = new object();

        #region Abstract members

        /// <summary>
        /// The base class never calls these abstract members itself; derived classes answer them
        /// for a given data source.
        /// </summary>
        public abstract WorkItemType WorkItemType { get; }

        public abstract long WorkItemClassID { get; }

        public abstract long MaximumNumberOfItemsCanBeOwned { get; }

        public abstract IEnumerable<LifeCycleAssociatedItemType> AssociatedItemTypeIDs { get; }

        public abstract bool ContainsWorkItem(string dataSourceName, IWorkItem workItem);

        public abstract IQueue GetQueueContainingWorkItem(string dataSourceName, IWorkItem workItem);

        public abstract long GetIdOfQueueContainingWorkItem(string dataSourceName, IWorkItem workItem);

        public abstract bool TryGetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, out long priority);

        public abstract bool SetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, long priority);

        public abstract bool TryGetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, out DateTime entryDate);

        public abstract bool SetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, DateTime entryDate);

        public abstract bool TryGetOwnerIDForWorkItem(string dataSourceName, IWorkItem workItem, out long ownerID);

        public abstract bool TryGetOwnedStatusForWorkItem(string dataSourceName, IWorkItem workItem, out OwnedStatus ownedStatus);

        #endregion

        protected LifeCycle(
            string dataSourceName,
            Schema.lifecycle dataObject,
            IQueueProvider queueProvider,
            ILifeCycleGraphicalLayoutProvider lifeCycleGraphicalLayoutProvider,
            IOrganizationalChartDataAccess organizationalChartDataAccess,
            ICalendarDataAccess calendarDataAccess,
            ISystemPropertiesProvider systemPropertiesProvider,
            Meldanix.Workflow.Internal.IDataSourceCache dataSourceCache)
            : base(dataSourceName, dataObject)
        {
            // These checks run after the base constructor, which has already received
            // dataSourceName and dataObject.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(lifeCycleGraphicalLayoutProvider, nameof(lifeCycleGraphicalLayoutProvider));
            Guard.VerifyArgumentNotNull(organizationalChartDataAccess, nameof(organizationalChartDataAccess));
            Guard.VerifyArgumentNotNull(calendarDataAccess, nameof(calendarDataAccess));
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            _queueProvider = queueProvider;
            _lifeCycleGraphicalLayoutProvider = lifeCycleGraphicalLayoutProvider;
            _organizationalChartDataAccess = organizationalChartDataAccess;
            _calendarDataAccess = calendarDataAccess;
            _systemPropertiesProvider = systemPropertiesProvider;
            _dataSourceCache = dataSourceCache;
            // The lambda captures the constructor's dataObject argument, so the initial queue
            // always comes from the row passed in here.
            _initialQueue = new Lazy<IQueue>(() => _queueProvider.GetQueue(DataSourceName, dataObject.initialstatenum), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        #region Select fields

        #region Fields from the base table (lifecycle)

        [TestDatabaseColumn("lcnum")]
        public long ID
        {
            get { return dataObject.lcnum; }
        }

        [TestDatabaseColumn("lifecyclename")]
        public string Name
        {
            get { return dataObject.lifecyclename; }
        }

        public string NameLocalized
        {
            get
            {
                // The translation is looked up on every read, not cached; when no translation
                // exists for this lifecycle ID, the raw Name is returned.
                ILocalizedConfigItem translation = global::Meldanix.Core.LocalizedConfigItem.GetLocalizedName(
                    DataSourceName,
                    ConfigurationItemType.LifeCycle,
                    ID);

                return translation == null ? Name : translation.TranslatedValue;
            }
        }

        public string HelpText
        {
            get
            {
                // Uses the same lookup pattern as NameLocalized but for instructions, and falls
                // back to the row's helptext.
                ILocalizedConfigItem translation = global::Meldanix.Core.LocalizedConfigItem.GetLocalizedInstructions(
                    DataSourceName,
                    ConfigurationItemType.LifeCycle,
                    ID);

                return translation == null ? dataObject.helptext : translation.TranslatedValue;
            }
        }

        [TestDatabaseColumn("iconnum")]
        public long LargeImageID
        {
            get { return dataObject.iconnum; }
        }

        [TestDatabaseColumn("bitmapnum")]
        public long SmallImageID
        {
            get { return dataObject.bitmapnum; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
        }

        public bool IsUnityLifeCycle
        {
            // When this bit is set, RemoveItemFromLifeCycle takes the unity path instead of the
            // legacy document path.
            get { return FlagUtility.IsFlagSet(dataObject.flags, LifeCycleFlags.IsUnityLifeCycle); }
        }

        public bool SupportsOwnership
        {
            // The ownership bit counts only on unity lifecycles: a non-unity row with the bit set
            // still reports false.
            get { return IsUnityLifeCycle && FlagUtility.IsFlagSet(dataObject.flags, LifeCycleFlags.SupportsOwnership); }
        }

        [TestDatabaseColumn("flags", (uint)LifeCycleFlags.LifeCycleDisabled)]
        public bool IsDisabled
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, LifeCycleFlags.LifeCycleDisabled); }
        }

        /// <summary>
        /// The attribute marks the property as the inverse of its bit, which matches the negation
        /// in the getter: bit set means false.
        /// </summary>
        [TestDatabaseColumn("flags", (uint)LifeCycleFlags.DoNotShowItemsWhenLifeCycleIsSelected, PropertyValueContraryToBitSetting = true)]
        public bool ShowWorkItemsWhenSelected
        {
            get { return !FlagUtility.IsFlagSet(dataObject.flags, LifeCycleFlags.DoNotShowItemsWhenLifeCycleIsSelected); }
        }

        public bool IsDesignedForCore
        {
            // Also inverted: this is true unless the IsDesignedForCVS bit is set.
            get { return !FlagUtility.IsFlagSet(dataObject.flags, LifeCycleFlags.IsDesignedForCVS); }
        }

        public IQueue InitialQueue
        {
            get { return _initialQueue.Value; }
        }

        [TestDatabaseColumn("foldertypenum")]
        public long RelatedItemsTypeID
        {
            get { return dataObject.foldertypenum; }
        }

        #endregion
        #endregion

        public ILifeCycleGraphicalLayout GetGraphicLayout(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The session is required; the provider receives this lifecycle itself.
            return _lifeCycleGraphicalLayoutProvider.GetGraphicalLayout(session, this);
        }

        public ICoreObjectList<IQueue> GetQueues()
        {
            // Double-checked lock: the outer test skips locking once the list is built, and the
            // inner test stops a thread that waited on _lock from building it again.
            if (_allQueues == null)
            {
                lock (_lock)
                {
                    if (_allQueues == null)
                    {
                        CoreObjectList<IQueue> lifeCycleQueues = new CoreObjectList<IQueue>();
                        IOrderedEnumerable<ILifeCycleXQueue> queueRelationships;
                        Meldanix.Workflow.Internal.IDataSourceCache cache = _dataSourceCache;
                        // Links come from the cache, keyed by lifecycle ID. A lifecycle with no
                        // entry gets an empty list, and that empty list is cached like any other
                        // result.
                        if (cache.GetLifeCycleXQueues(DataSourceName, CacheUse.Use).TryGetValue(this.ID, out queueRelationships))
                        {
                            // The full queue list is fetched once and each link's QueueID is
                            // looked up in it, so the result keeps the order of the links.
                            ICoreObjectList<IQueue> allQueues = _queueProvider.GetQueues(DataSourceName);
                            foreach (ILifeCycleXQueue queueRelationship in queueRelationships)
                            {
                                IQueue queue = allQueues.Find(queueRelationship.QueueID);
                                // A link whose queue the provider does not return is skipped
                                // without error.
                                if (queue != null)
                                {
                                    lifeCycleQueues.Add(queue);
                                }
                            }
                        }

                        // Assigned only after the list is fully built.
                        _allQueues = lifeCycleQueues;
                    }
                }
            }

            return _allQueues;
        }

        public ICoreObjectList<IQueue> GetQueues(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Service accounts see every queue of the lifecycle and get the shared cached list
            // itself, not a copy.
            if (session.User.IsServiceAccount)
            {
                return GetQueues();
            }
            else
            {
                // Other users get a new list that holds the lifecycle's queues, in lifecycle
                // order, whose ID also appears among the queues the provider returns for this
                // session. For example, lifecycle queues 3, 7 and 9 with user queues 7, 9 and 12
                // give 7, 9.
                var allQueues = GetQueues();
                var userQueues = _queueProvider.GetQueues(session);
                var filteredQueues = new CoreObjectList<IQueue>();
                foreach (IQueue queue in allQueues)
                {
                    if (userQueues.Find(queue.ID) != null)
                    {
                        filteredQueues.Add(queue);
                    }
                }

                return filteredQueues;
            }
        }

        /// <summary>
        /// Returns the organizational chart for a given lifecycle and institution id
        /// </summary>
        /// <param name="institutionID">the institution id</param>
        public IOrganizationalChart GetOrganizationalChart(long institutionID)
        {
            // Zero is accepted; a negative ID is rejected before the data access call.
            Guard.VerifyArgumentGreaterThanEqualZero(institutionID, nameof(institutionID));

            return _organizationalChartDataAccess.GetOrganizationalChart(DataSourceName, ID, institutionID);
        }

        public IBusinessCalendar GetCalendar()
        {
            // GetCalendarID() uses only the lifecycle-wide lookup, so this throws
            // InvalidOperationException in an institutional system.
            long calendarID = this.GetCalendarID();
            return BusinessCalendar.GetBusinessCalendars(DataSourceName).Find(calendarID);
        }

        public IBusinessCalendar GetCalendar(ISession session, long institutionID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(institutionID, nameof(institutionID));

            long calendarID = this.GetCalendarID(session, institutionID);
            // The calendar list is loaded for the caller's institutionID and the session's data
            // source. The ID being searched for comes from GetCalendarID, which uses the user's
            // own institution for users who are not superusers.
            return BusinessCalendar.GetBusinessCalendars(session.DataSourceName, institutionID).Find(calendarID);
        }

        /// <summary>
        /// Picks the institution whose calendar applies. In a single-institution system
        /// institutionID stays 0, so the lifecycle-wide lookup is used. Otherwise a superuser gets
        /// defaultInstitutionID and any other user gets their own InstitutionID. For example, a
        /// superuser with default 5 gets the lifecycle's calendar for institution 5. A superuser
        /// with default 0 gets 0. A regular user whose InstitutionID is 0 falls back to the
        /// lifecycle-wide lookup.
        /// </summary>
        private long GetCalendarID(ISession session, long defaultInstitutionID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(defaultInstitutionID, nameof(defaultInstitutionID));

            long calendarID = 0;
            ISystemProperties ssProperties = _systemPropertiesProvider.GetSystemProperties(DataSourceName);
            long institutionID = 0;
            bool isInstitutionalSuperUser = false;
            // InstitutionLevel is compared as a number, so any level above SingleInstitution
            // enables the per-institution branch.
            if ((long)ssProperties.InstitutionLevel > (long)InstitutionLevel.SingleInstitution)
            {
                isInstitutionalSuperUser = WorkflowUtils.IsInstitutionalSuperUser(session.User);
                if (isInstitutionalSuperUser)
                {
                    institutionID = defaultInstitutionID;
                }
                else
                {
                    institutionID = session.User.InstitutionID;
                }
            }

            // A superuser with no institution gets 0 without any lookup, unlike a regular user
            // with institution 0.
            if (isInstitutionalSuperUser && institutionID == 0)
            {
                calendarID = 0;
            }
            else if (institutionID != 0)
            {
                calendarID = _calendarDataAccess.GetCalendarIDForLifeCycle(DataSourceName, ID, institutionID);
            }
            else
            {
                calendarID = _calendarDataAccess.GetCalendarIDForLifeCycle(DataSourceName, ID);
            }

            return calendarID;
        }

        private long GetCalendarID()
        {
            // The check comes first because this overload has no institution to pass to the
            // calendar lookup.
            if (WorkflowUtils.IsInstitutionalSystem(DataSourceName))
            {
                throw new InvalidOperationException("This method cannot be invoked in a institutional system");
            }

            return _calendarDataAccess.GetCalendarIDForLifeCycle(DataSourceName, ID);
        }

        #region Utility methods

        public override string ToString()
        {
            // For example, ID 12 named Claims gives "[12] Claims". RemoveItemFromLifeCycle also
            // uses this in its trace line.
            return $"[{ID}] {Name}";
        }

        /// <summary>
        /// Returns true only when something was removed: on the unity path when the unity item's
        /// Remove reports success, and on the legacy path when at least one row was deleted. The
        /// two flags go to the unity item's Remove, or on the legacy path they decide the
        /// assignment cleanup and the property bag deletion.
        /// </summary>
        public bool RemoveItemFromLifeCycle(ISession session, IWorkItem workItem, bool removeUserAssignments, bool removePersistProps)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            IWorkflowTrace log = WorkflowTrace.GetWorkflowTrace(session);
            log.Write(WorkflowTraceLevel.Info, 1, "Remove Item {0} from Lifecycle {1}", workItem.IdentificationStringLong, ToString());
            bool success = false;
            if (IsUnityLifeCycle)
            {
                // Finds the item's unity record for this lifecycle. When there is none, nothing is
                // removed, no event runs and false is returned.
                UnityWorkItem unityItem = UnityWorkItem.FindByLifecycleId(session, workItem.ID, workItem.ClassID, workItem.WorkItemType, ID);
                global::Meldanix.Workflow.IQueue wasInQueue = null;
                IUnityWorkItem unityWorkItem = unityItem;
                if (unityWorkItem != null)
                {
                    // The queue is read before Remove so the leave event can be told which queue
                    // the item was in.
                    wasInQueue = unityWorkItem.Queue;
                    success = unityWorkItem.Remove(removeUserAssignments, removePersistProps);
                }

                // On this path the leave event runs only after a successful removal.
                if (success)
                {
                    Meldanix.Workflow.Core.Events.ItemLeftLifeCycleEvent itemLeftLifeCycleEvent = new Meldanix.Workflow.Core.Events.ItemLeftLifeCycleEvent((Session)session, workItem, this);
                    Meldanix.Workflow.Core.Events.WorkflowEvent.ExecuteLifeCycleEvent(session, workItem, new TaskExecutorSettings(), (global::Meldanix.Workflow.IQueue)wasInQueue, (LifeCycleWorkflowEventCategory)itemLeftLifeCycleEvent.WorkflowEventCategory, itemLeftLifeCycleEvent.Callback);
                }
            }
            else
            {
                IDocument doc = workItem as IDocument;
                // The legacy path needs a document; any other work item type throws
                // InvalidOperationException.
                if (doc == null)
                {
                    throw new InvalidOperationException(string.Format("Content {0} is not a document", workItem.IdentificationStringShort));
                }

                // When the document has no legacy record in this lifecycle, nothing is removed, no
                // event is raised and false is returned.
                ILegacyWorkItem lcItem = LegacyWorkItem.Find(session, doc, ID);
                if (lcItem != null)
                {
                    // The queue IDs are read before the delete, so the list holds the queues the
                    // document was in; the loop below logs load balancing for them.
                    var lclist = ServiceProvider.GetRequiredService<IQueueDataAccess>().GetLegacyQueueIdsContainingDocumentInLC(session.DataSourceName, workItem.ID, this.ID);
                    var dataAccessLayer = ServiceProvider.GetRequiredService<ILegacyWorkItemDataAccess>();
                    long rows = dataAccessLayer.RemoveFromLegacyLifecycle(session.DataSourceName, doc.ID, ID);
                    // Written with WriteAlways at Warning level so the deleted row count is always
                    // recorded.
                    log.WriteAlways(WorkflowTraceLevel.Warning, string.Format("Deleted {0} Rows from itemlc for Doc {1} LC {2}", rows, doc.ID, ID));
                    success = rows > 0;
                    if (removeUserAssignments)
                    {
                        dataAccessLayer.RemoveLoadBalanceAssignmentsForDocumentInLegacyLC(session.DataSourceName, doc.ID, this.ID);
                    }
                    if (removePersistProps)
                    {
                        ServiceProvider.GetRequiredService<IWorkItemPersistentPropertyBagDataAccess>().DeleteWorkItemPropertyBagContents(session.DataSourceName, this.ID, workItem);
                    }

                    // For each queue with load-balancing logging turned on, a removal is logged.
                    // CoreUserQueue queues log only when user assignments were removed; all other
                    // types always log.
                    foreach (long queueID in lclist)
                    {
                        var queueobject = _queueProvider.GetQueue(session.DataSourceName, queueID);
                        if (queueobject != null && queueobject.IsLoadbalancingLogged)
                        {
                            bool addlog;
                            if (queueobject.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.CoreUserQueue)
                            {
                                addlog = removeUserAssignments;
                            }
                            else
                            {
                                addlog = true;
                            }

                            if (addlog)
                            {
                                queueobject.LogLoadBalancingAssignment(session, workItem, LoadBalancingOperations.Removing, null, null);
                            }
                        }
                    }

                    // The exit hooks and the leave event run whenever a legacy record was found,
                    // even when the delete removed zero rows and the method returns false.
                    lcItem.Queue.OnExit(session, workItem);
                    lcItem.Queue.LogWorkItemExitingQueue(session, workItem, null);

                    ItemLeftLifeCycleEvent evt = new ItemLeftLifeCycleEvent((Session)session, workItem, this);
                    WorkflowEvent.ExecuteLifeCycleEvent(session, workItem, new TaskExecutorSettings(), (IQueue)lcItem.Queue, (LifeCycleWorkflowEventCategory)evt.WorkflowEventCategory, evt.Callback);
                }
            }

            return success;
        }

        #endregion
    }
}
