/*
 * Reads the pairings of scan queues and document types stored in scanqueuexit.
 * GetScanQueueDocumentTypes loads every row, ordered by queue number and then by sequence number.
 * GetScanQueueDocumentTypesForUser starts from that full list. For a service account it returns
 * the list unchanged; for any other user it keeps only the pairs that the user's groups reach and
 * whose document type the session can see. GetScanQueueDocumentTypeListByQueue joins doctype to
 * scanqueuexit for one queue. The two static queries are built once and shared by every instance,
 * and their arguments fill the Equals.Value placeholders in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.Batch;

namespace Meldanix.Core.Data
{

    /// <summary>
    /// Retrieves scanqueuexit records
    /// </summary>    
    public class ScanQueueDocumentTypeDataAccess : DataAccessBase, IScanQueueDocumentTypeDataAccess
    {

        private Session _session;

        private string _datasourceName;

        internal ScanQueueDocumentTypeDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        internal ScanQueueDocumentTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        #region ScanQueueDocumentType

        /// <summary>
        /// Gets all scan queue document types
        /// </summary>
        public ScanQueueDocumentTypeList GetScanQueueDocumentTypes()
        {
            // Rows are ordered by queue number and then sequence number; the per-user filter walks
            // this list in order, so its result keeps the same ordering.
            OrderClause order = new OrderClause();
            order.Add((DatabaseColumn)scanqueuexit.Columns.QUEUENUM);
            order.Add((DatabaseColumn)scanqueuexit.Columns.SEQNUM);

            // A null where clause applies no filter, so every scanqueuexit row is returned.
            return this.NewDataOperation().SelectList<ScanQueueDocumentTypeList>(null, order);
        }

        /// <summary>
        /// Joins scanqueuexit to usergscanqueue on queue number and then to userxusergroup on user
        /// group, filtered by one user number; Distinct collapses the repeated rows produced when
        /// several of the user's groups grant the same queue.
        /// </summary>
        private static IQuery _getUserScanQueueDocumentTypeIDsQuery =
                       Select.Distinct.Columns(scanqueuexit.Columns.ITEMTYPENUM, scanqueuexit.Columns.QUEUENUM, scanqueuexit.Columns.SEQNUM)
                             .From<scanqueuexit>()
                             .InnerJoin<usergscanqueue>()
                             .On.Column(usergscanqueue.Columns.QUEUENUM).Equals.Column(scanqueuexit.Columns.QUEUENUM)
                             .InnerJoin<userxusergroup>()
                             .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergscanqueue.Columns.USERGROUPNUM)
                             .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                             .OrderAscendingBy.Column(scanqueuexit.Columns.QUEUENUM)
                             .OrderAscendingBy.Column(scanqueuexit.Columns.SEQNUM)
                             .EndQuery;

        /// <summary>
        /// Gets all scan queue document types for a user that are assigned to user groups
        /// </summary>
        public ScanQueueDocumentTypeList GetScanQueueDocumentTypesForUser(Session session)
        {
            ScanQueueDocumentTypeList sqdtlist = new ScanQueueDocumentTypeList();
            // The full list is loaded for every caller, because filtering for ordinary users
            // happens in memory against it.
            ScanQueueDocumentTypeList docTypeQueues = GetScanQueueDocumentTypes();

            // Service accounts skip both the group check and the document type check.
            if (session.User.IsServiceAccount)
            {
                sqdtlist = docTypeQueues;
            }
            else
            {
                // The user ID is the only argument and fills the single user number placeholder of
                // the query above.
                var queuenumdtnums = StaticQueryExt.ExecuteList(_getUserScanQueueDocumentTypeIDsQuery, this.NewDataOperation(), session.User.ID);

                // Holds the IDs of the document types visible to this session, so each membership
                // test is a hash lookup.
                var dtIDList = new HashSet<long>(DocumentType.GetDocumentTypes(session).Select(dt => dt.ID));
                var dbObjList = queuenumdtnums.Where(item => dtIDList.Contains(item.GetDataObject<scanqueuexit>().itemtypenum)).Select(item => item.GetDataObject<scanqueuexit>());

                // Tuple compares by value, so a new Tuple built from a queue row matches an entry
                // here when both numbers are equal.
                var theList = new HashSet<Tuple<long, long>>(dbObjList.Select(t1 => new Tuple<long, long>(t1.queuenum, t1.itemtypenum)));

                // Example: the user's groups reach queue 3 with types 10 and 11, but the session
                // sees only type 10, so only rows with the pair (3, 10) pass; the sequence number
                // is not part of the key, so every row with that pair passes.
                var filteredQueues = from queue in docTypeQueues
                                     where theList.Contains(new Tuple<long, long>(queue.ScanQueueID, queue.DocumentTypeID))
                                     select queue;

                // Appended to the empty list created at the top, so the result holds only the
                // filtered rows.
                sqdtlist.AddRange(filteredQueues);
            }
            return sqdtlist;
        }

        /// <summary>
        /// Joins doctype to scanqueuexit on item type number and filters by one queue number; there
        /// is no ordering clause.
        /// </summary>
        private static IQuery _getScanQueueDocumentTypesbyQueueQuery =
            Select.From<doctype>()
            .InnerJoin<scanqueuexit>()
            .On.Column(doctype.Columns.ITEMTYPENUM).Equals.Column(scanqueuexit.Columns.ITEMTYPENUM)
            .Where.Column(scanqueuexit.Columns.QUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Get all the document types for a queue with the queue number and document type number. Does not get all fields, and not candidate for Collection result.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetScanQueueDocumentTypeListByQueue(long queuenum)
        {
            // Returns the raw joined rows as aggregate objects rather than a typed list.
            return StaticQueryExt.ExecuteList(_getScanQueueDocumentTypesbyQueueQuery, this.NewDataOperation(), queuenum);
        }

        #endregion

    }

}
