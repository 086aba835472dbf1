/*
 * Reads the rows that link scan queues to item types (scanqueuexit) through a wrapped
 * DatabaseContext. It does so by running three query objects that are built once as static fields
 * and given their values by position. Callers get an instance from Create, either from a data
 * source name or from an existing context. Two getters map each row to a scanqueuexit object,
 * while the per-queue lookup returns the joined doctype rows unmapped. The two ordered queries
 * sort by queue number and then by sequence number within each queue.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class ScanQueueDocumentTypeContext : IScanQueueDocumentTypeContext
    {
        /// <summary>
        /// Set once by the constructor and used by every query this instance runs.
        /// </summary>
        private DatabaseContext _context;

        internal ScanQueueDocumentTypeContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IScanQueueDocumentTypeContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }
        public static IScanQueueDocumentTypeContext Create(DatabaseContext context)
        {
            return new ScanQueueDocumentTypeContext(context);
        }

        /// <summary>
        /// Takes no values, so it returns every row of the table, sorted by QUEUENUM and then by
        /// SEQNUM.
        /// </summary>
        private static IQuery _getScanQueueDocumentTypesbyQueueNumandSeqNum = 
            Select.From<scanqueuexit>()
            .OrderAscendingBy.Column(scanqueuexit.Columns.QUEUENUM)
            .OrderAscendingBy.Column(scanqueuexit.Columns.SEQNUM)
            .EndQuery;

        public IEnumerable<scanqueuexit> GetScanQueueDocumentTypes()
        {
            return _context.Execute(_getScanQueueDocumentTypesbyQueueNumandSeqNum)
                .Select(x => x.GetDataObject<scanqueuexit>());
        }

        /// <summary>
        /// Takes one value, the user number. It keeps only the queues granted to user groups that
        /// the user belongs to. Distinct collapses the duplicate rows that appear when the user
        /// reaches the same queue through more than one group.
        /// </summary>
        private static IQuery _getUserScanQueueDocumentTypeIDsQuery =
            Select.Distinct.Columns(
                scanqueuexit.Columns.ITEMTYPENUM,
                scanqueuexit.Columns.QUEUENUM,
                scanqueuexit.Columns.SEQNUM
            )
            .From<scanqueuexit>()
            .InnerJoin<usergscanqueue>().On
                .Column(usergscanqueue.Columns.QUEUENUM).Equals
                    .Column(scanqueuexit.Columns.QUEUENUM)
            .InnerJoin<userxusergroup>().On 
                .Column(userxusergroup.Columns.USERGROUPNUM).Equals
                    .Column(usergscanqueue.Columns.USERGROUPNUM)
            .Where
                .Column(userxusergroup.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(scanqueuexit.Columns.QUEUENUM)
            .OrderAscendingBy.Column(scanqueuexit.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// The userId is bound to the query's single placeholder. Only item type, queue and
        /// sequence numbers are selected, so each mapped object is built from those three columns.
        /// </summary>
        public IEnumerable<scanqueuexit> GetUserScanQueueDocumentTypeByIDs(long userId)
        {
            return _context.Execute(_getUserScanQueueDocumentTypeIDsQuery, userId)
                .Select(x => x.GetDataObject<scanqueuexit>());
        }

        /// <summary>
        /// Joins each doctype to the scanqueuexit rows with the same item type number, filtered by
        /// one queue number. It gives no order, so rows come back in whatever order the database
        /// returns.
        /// </summary>
        private static IQuery _getScanQueueDocumentTypesbyQueueQuery =
            Select.From<doctype>()
            .InnerJoin<scanqueuexit>().On
            .Column(doctype.Columns.ITEMTYPENUM).Equals
            .Column(scanqueuexit.Columns.ITEMTYPENUM)
            .Where.Column(scanqueuexit.Columns.QUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the rows as AggregateDataObject instead of mapping them to one type, because
        /// each row combines doctype and scanqueuexit columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetScanQueueDocumentTypeListByQueue(long queueNum)
        {
            return _context.Execute(_getScanQueueDocumentTypesbyQueueQuery, queueNum);
        }
    }
}
