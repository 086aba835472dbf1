/*
 * Reads scan queue to document type links and narrows them to what one user may see. The public
 * constructor takes the data source name from the session, while the internal one leaves the
 * session unset and hands that unset value to list conversion. GetScanQueueDocumentTypesForUser
 * loads every link, returns all of them for service accounts, and otherwise keeps only pairs found
 * among the user's own links whose document type is also in the cached document type list.
 */
#pragma warning disable CS0108, CS0114
namespace Meldanix.Core.DataAccessAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Core.Batch;
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using Meldanix.Types;
    using common = Meldanix.Common;
    using core = Meldanix.Core;
    using data = Meldanix.Data;
    using dataLegacy = Meldanix.Data.Legacy;
    using schema = FenteLor;

    public class ScanQueueDocumentTypeDataAccessAdapter : IScanQueueDocumentTypeDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private Meldanix.Core.Infrastructure.IScanQueueDocumentTypeContext _context;
        private ScanQueueDocumentTypeCache _scanQueueDocumentTypeCache;

        public ScanQueueDocumentTypeDataAccessAdapter(Session session, Meldanix.Core.Infrastructure.IScanQueueDocumentTypeContext context, ScanQueueDocumentTypeCache scanQueueDocumentTypeCache)
        {
            // The data source name is read from the session, so both fields describe the same
            // source.
            this._dataSourceName = session.DataSourceName;
            this._session = session;
            this._context = context;
            this._scanQueueDocumentTypeCache = scanQueueDocumentTypeCache;
        }

        /// <summary>
        /// Used when only a data source name is known; _session stays null and is passed as such to
        /// ConvertTo in GetScanQueueDocumentTypes.
        /// </summary>
        internal ScanQueueDocumentTypeDataAccessAdapter(string dataSource, Meldanix.Core.Infrastructure.IScanQueueDocumentTypeContext context, ScanQueueDocumentTypeCache scanQueueDocumentTypeCache)
        {
            this._dataSourceName = dataSource;
            this._context = context;
            this._scanQueueDocumentTypeCache = scanQueueDocumentTypeCache;
        }

        /// <summary>
        /// Get All Scan Queue Document Types
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueDocumentTypeList GetScanQueueDocumentTypes() =>
            this._context.GetScanQueueDocumentTypes().ConvertTo<scanqueuexit, Meldanix.Core.Batch.ScanQueueDocumentTypeList>(this._dataSourceName, this._session);

        /// <summary>
        /// Get the Scan Queue Document Types for a given user
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueDocumentTypeList GetScanQueueDocumentTypesForUser(Session session) =>
            this.GetScanQueueDocumentTypesForUser(session, session.User.IsServiceAccount, session.User.ID);

        /// <summary>
        /// Gets the ScanQueueDocumentType wrappers based on a Scan Queue Num.
        /// </summary>
        /// <param name="queueNum">The queue Num (WHERE_IN) to filter by.</param>
        public System.Collections.Generic.IEnumerable<AggregateDataObject> GetScanQueueDocumentTypeListByQueue(long queueNum) =>
            this._context.GetScanQueueDocumentTypeListByQueue(queueNum);

        /// <summary>
        /// Get the Scan Queue Document Types a given user and user type.
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueDocumentTypeList GetScanQueueDocumentTypesForUser(Session session, bool IsServiceAccount, long userID)
        {
            Meldanix.Core.Batch.ScanQueueDocumentTypeList restrictedDT = new Meldanix.Core.Batch.ScanQueueDocumentTypeList();
            Meldanix.Core.Batch.ScanQueueDocumentTypeList sqDTs = this.GetScanQueueDocumentTypes();

            if (IsServiceAccount)
            {
                // Service accounts get the unfiltered list, the same instance
                // GetScanQueueDocumentTypes returned.
                restrictedDT = sqDTs;
            }
            else
            {
                var itemList = this._context.GetUserScanQueueDocumentTypeByIDs(userID);
                // Cached document type IDs go into a HashSet so the membership test in the next
                // step is a constant-time lookup.
                var dtIDList = new HashSet<long>(_scanQueueDocumentTypeCache.GetDocumentTypes(session).Select(dt => dt.ID));
                // Drops user links whose document type is not cached, e.g. a link to type 7 is
                // dropped when the cache holds only 3 and 5.
                var filteredWithItemNames = itemList.Where(item => dtIDList.Contains(item.itemtypenum));

                // Converting input array contents
                HashSet<Tuple<long, long>> theList = new HashSet<Tuple<long, long>>(filteredWithItemNames.Select(t1 => new Tuple<long, long>(t1.queuenum, t1.itemtypenum)));
                // Tuples compare by value, so a row with ScanQueueID 2 and DocumentTypeID 5 is
                // kept exactly when the user has a filtered link with queuenum 2 and itemtypenum
                // 5; duplicate user links collapse in the set.
                IEnumerable<Meldanix.Core.Batch.ScanQueueDocumentType> whereExists = sqDTs.Where(item2 => theList.Contains(new Tuple<long, long>(item2.ScanQueueID, item2.DocumentTypeID)));

                // Adding selected elements to result
                restrictedDT.AddRange(whereExists);
            }

            // For a non-service user with no matching links this is the empty list created at the
            // start.
            return restrictedDT;
        }
    }
}
