using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// A collection of RimEventSets.
    /// </summary>
    public class RimEventSetList : DataObjectList<RimEventSet>
    {
    }

    /// <summary>
    /// Represents a single instance of an rim event set,
    /// which is a collection of rim events.
    /// </summary>
    [HImplementClientProperty(typeof(IRimEventSet))]
    [HOKAddExtensionsToClassDescriptor(typeof(IRimEventSet))]
    public class RimEventSet
        : CoreDataObjectContainerDataSourceBased<rimeventset>, IDataIndexedById
    {
        /// <summary>
        /// The retention log's sub-action numbers (rimlog.subactionnum) of the approval entries:
        /// an approved disposition is sub-action 1, entry into awaiting approval sub-action 5.
        /// </summary>
        public const long Retention = Meldanix.Core.Audit.RimLogAuditEntry.ApprovedDisposition_Subaction;
        public const long TransferApprovalAndHold = Meldanix.Core.Audit.RimLogAuditEntry.AwaitingApproval_Subaction;

        /// <summary>
        /// Shared per-database cache loader; the cached list is made read-only in loadEventSets.
        /// </summary>
        private static DatasourceLoader<RimEventSetList> eventSetLoader = new DatasourceLoader<RimEventSetList>(loadEventSets);

        /// <summary>
        /// Gets all rim event sets for a given database.
        /// </summary>
        /// <param name="dataSourceName">Database context to load the item from.</param>
        /// <returns>List of RimEventSets.</returns>
        public static RimEventSetList GetEventSets(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName,
                eventSetLoader, CacheKey.RimEventSetList);
        }

        private static RimEventSetList loadEventSets(string dataSourceName)
        {
            // Made read-only because all callers share the cached instance.
            var list = RecordsDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetEventSets();
            list.MakeReadOnly();
            return list;
        }

        /// <summary>
        /// The unique generic type identifier.
        /// </summary>
        public long ID
        {
            get { return dataObject.eventsetnum; }
            set { dataObject.eventsetnum = value; }
        }

        /// <summary>
        /// The event's name.
        /// </summary>
        public string EventSetName
        {
            get { return dataObject.eventsetname; }
            set { dataObject.eventsetname = value; }
        }

        /// <summary>
        /// The event's description.
        /// </summary>
        public string EventSetDesc
        {
            get { return dataObject.eventsetdesc; }
            set { dataObject.eventsetdesc = value; }
        }

        /// <summary>
        /// Gets the events in this event set.
        /// </summary>
        /// <param name="session">Session to pull the list from.</param>
        /// <returns>List of RimEvents.</returns>
        public RimEventList GetEvents(Session session)
        {
            // Filters the per-session event list by this set's ID. A set with no events returns an
            // empty list rather than null.
            RimEventList retEvents = new RimEventList();
            foreach (RimEvent eventData in RimEvent.GetEvents(session))
            {
                if (eventData.EventSetNum == ID)
                {
                    retEvents.Add(eventData);
                }
            }
            // Sorted by localized name, so the order follows the session's language rather than
            // the IDs.
            retEvents.SortByNameLocalized();
            return retEvents;
        }
    }
}
