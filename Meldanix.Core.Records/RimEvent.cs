using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// A collection of RimEvents.
    /// </summary>
    public class RimEventList : DataObjectList<RimEvent>
    {
    }

    /// <summary>
    /// Represents a single event that can be triggered in the system.
    /// </summary>
    [HImplementClientProperty(typeof(IRimEvent))]
    [HOKAddExtensionsToClassDescriptor(typeof(IRimEvent))]
    [CachedWithCoreConfigurationItems]
    public class RimEvent
        : CoreDataObjectContainerDataSourceBased<rimevents>, INameLocalized, IDataIndexedById
    {
        /// <summary>
        /// Indicates flags for rim events
        /// </summary>
        public enum EventFlags : long
        {
            /// <summary>
            /// The flag that indicates that this event should ignore when in-line EDMS events should have their event date syncronized.  That is, when the event date doesn't matter.
            /// </summary>
            AllowDifferentDate = 0x00000001,

            /// <summary>
            /// The flag that indicates whether approval is needed before destroying records.
            /// </summary>
            ApproveDestruction = 0x0100,

            /// <summary>
            /// The mask used when looking at the interval mask for this event.
            /// </summary>
            IntMask = 0x000F0,
            AllowUserDate = 257,
        }

        /// <summary>
        /// These values are stored in EventNum; zero means no event has been recorded.
        /// </summary>
        internal enum EventType : long
        {
            Open = 1,
            Closed = 2,
            CutOff = 7,
        }

        /// <summary>
        /// Two separate caches are kept: one shared per database and one per session that is filled
        /// from the database list.
        /// </summary>
        /// <summary>
        /// The retention log's action numbers (rimlog.actionnum) of the approval entries: an
        /// approved disposition is logged under action 4, entry into awaiting approval under 2.
        /// </summary>
        public const long DestroyedAtTransfer = Meldanix.Core.Audit.RimLogAuditEntry.ApprovedDisposition_PrimaryAction;
        public const long AwaitingApproval = Meldanix.Core.Audit.RimLogAuditEntry.AwaitingApproval_PrimaryAction;

        private static DatasourceLoader<RimEventList> eventLoader = new DatasourceLoader<RimEventList>(loadEvents);
        private static SessionLoader<RimEventList> _sessionLoader = new SessionLoader<RimEventList>(sessionEventLoader);

        /// <summary>
        /// Gets all rim events for a given database.
        /// </summary>
        /// <param name="dataSourceName">Database context to load the item from.</param>
        /// <returns>List of RimEvents.</returns>
        public static RimEventList GetEvents(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName,
                eventLoader, CacheKey.RimEventList);
        }

        private static RimEventList loadEvents(string dataSourceName)
        {
            // Unlike the plan and event-set loaders, this list is not made read-only before it is
            // cached.
            return RecordsDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetEvents();
        }

        /// <summary>
        /// Gets all rim events for a given session.
        /// </summary>
        /// <param name="session">Session to pull the list from.</param>
        /// <returns>List of RimEvents.</returns>
        public static RimEventList GetEvents(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _sessionLoader, CacheKey.RimEventList);
        }

        /// <summary>
        /// Copies into a new list so that each session owns its list instead of sharing the cached
        /// database instance.
        /// </summary>
        private static RimEventList sessionEventLoader(Session session)
        {
            RimEventList retEvents = new RimEventList();
            retEvents.AddRange(GetEvents(session.DataSourceName));
            return retEvents;
        }

        /// <summary>
        /// The unique generic type identifier.
        /// </summary>
        public long ID
        {
            get { return dataObject.eventtypenum; }
            set { dataObject.eventtypenum = value; }
        }

        /// <summary>
        /// The event set's id.
        /// </summary>
        public long EventSetNum
        {
            get { return dataObject.eventsetnum; }
            set { dataObject.eventsetnum = value; }
        }

        /// <summary>
        /// The event's name.
        /// </summary>
        public string EventTypeName
        {
            get { return dataObject.eventtypename; }
            set { dataObject.eventtypename = value; }
        }

        /// <summary>
        /// The localized name of the object.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                // Falls back to EventTypeName when no translation exists for this event's ID.
                var localized = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.RimEvent, this.ID);
                return localized == null ? this.EventTypeName : localized.TranslatedValue;
            }
        }
        /// <summary>
        /// The event's description.
        /// </summary>
        public string EventTypeDesc
        {
            get { return dataObject.eventtypedesc; }
            set { dataObject.eventtypedesc = value; }
        }

        /// <summary>
        /// The destination status.
        /// </summary>
        public long DestStatus
        {
            get { return dataObject.deststatus; }
            set { dataObject.deststatus = value; }
        }

        /// <summary>
        /// The delay length.
        /// </summary>
        public long DelayInterval
        {
            get { return dataObject.delayinterval; }
            set { dataObject.delayinterval = value; }
        }

        /// <summary>
        /// The delay units.
        /// </summary>
        public long DelayUnits
        {
            get { return dataObject.delayunits; }
            set { dataObject.delayunits = value; }
        }

        /// <summary>
        /// The flags used for this event.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// The event interval.
        /// </summary>
        internal long EventInterval { get { return dataObject.eventinterval; } }

        /// <summary>
        /// The event units.
        /// </summary>
        internal long EventUnits { get { return dataObject.eventunits; } }

        /// <summary>
        /// The event system interval.
        /// </summary>
        internal long EventSysInterval { get { return dataObject.eventsysinterval; } }

        /// <summary>
        /// The destruction flags used.
        /// </summary>
        internal long DestructionFlags { get { return dataObject.destructionflags; } }
    }
}
