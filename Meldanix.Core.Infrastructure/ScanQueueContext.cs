/*
 * Reads and writes scan-queue data through one DatabaseContext: sorting rules and jobs, user and
 * workstation links, scan formats, document types, script hooks, batch counts and user-group
 * access. Each query is built once in a field, with Value or Values placeholders that the public
 * methods fill, in declaration order, as positional arguments to Execute. Read methods mostly turn
 * each result row into a typed data object with GetDataObject, while join queries hand back the
 * AggregateDataObject rows unchanged. Instances come from the Create factories, and every method
 * goes through the context held in _context.
 */
namespace Meldanix.Core.Infrastructure
{
    using Meldanix.Data;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using System.Collections.Generic;
    using System.Linq;
    using static Meldanix.Data.StaticQuery.Select;
    
    /// <summary>
    /// Scanqueue database context
    /// </summary>
    public class ScanQueueContext : IScanQueueContext
    {
        /// <summary>
        /// The one DatabaseContext that every query, insert, update and bulk insert in this class
        /// runs against; it is set once in the constructor.
        /// </summary>
        private DatabaseContext _context;

        #region Safe Queries
        /// <summary>
        /// Joins each redirect job to its rules and selects the columns of both tables, so each row
        /// carries a rule together with its job; the three placeholders take the source queue, the
        /// target queue and the allowed flag list, in that order.
        /// </summary>
        private static readonly IQuery _getScanQueueSortingRulesQuery =
            Columns(sqredirectrule.Columns.All, sqredirectjob.Columns.All)
                .From<sqredirectjob>()
                .InnerJoin<sqredirectrule>().On.Column(sqredirectjob.Columns.SQREDIRECTJOBNUM).Equals.Column(sqredirectrule.Columns.SQREDIRECTJOBNUM)
                .Where.Column(sqredirectjob.Columns.QUEUENUM).Equals.Value
                .And.Column(sqredirectjob.Columns.TARGETQUEUENUM).Equals.Value
                .And.Column(sqredirectjob.Columns.FLAGS).In.Values
            .EndQuery;

        /// <summary>
        /// Unlike the other queries, this one is an instance field, so it is rebuilt for each
        /// context; jobs come back ordered by SEQNUM, so callers see them in sequence order.
        /// </summary>
        private readonly IQuery _getScanQueueSortingJobsQuery = From<sqredirectjob>()
            .Where.Column(sqredirectjob.Columns.QUEUENUM).Equals.Value
            .And.Column(sqredirectjob.Columns.FLAGS).In.Values
            .OrderAscendingBy.Column(sqredirectjob.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Filled with 0 by GetScanQueueXUsers, so it returns only rows whose USERNUM is greater
        /// than zero.
        /// </summary>
        private static readonly IQuery _getAllScanQueueXUsersQuery = From<scanqueuexuser>()
            .Where.Column(scanqueuexuser.Columns.USERNUM).GreaterThan.Value
            .EndQuery;

        /// <summary>
        /// Filled with 0 by GetAllScanQueues, so rows with QUEUENUM 0 or below are left out, and
        /// the results come back sorted by queue name.
        /// </summary>
        private static readonly IQuery _getAllScanQueuesQuery = From<scanqueue>()
            .Where.Column(scanqueue.Columns.QUEUENUM)
            .GreaterThan.Value
            .OrderAscendingBy.Column(scanqueue.Columns.QUEUENAME)
            .EndQuery;

        private static readonly IQuery _getStatusQueueIDsByUsergroup =
                        From<scanusergexclude>()
                        .Where.Column(scanusergexclude.Columns.USERGROUPNUM).In.Values
                        .EndQuery;

        private static readonly IQuery _getVisibleStatusQueueIDs =
            From<scanusergexclude>()
                .Where.Column(scanusergexclude.Columns.FLAGS).Equals.Value
                .And.Column(scanusergexclude.Columns.USERGROUPNUM).In.Values
                .EndQuery;

        /// <summary>
        /// REGISTERNUM is the column matched against the workstation ID that callers pass in.
        /// </summary>
        private static readonly IQuery _getScanQueueForUserForWorkstationQuery = From<scanqueuexusrxws>().Where.Column(scanqueuexusrxws.Columns.USERNUM)
            .Equals.Value.And.Column(scanqueuexusrxws.Columns.REGISTERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every queue link for one user on one workstation, using the same two filters, in
        /// the same order, as the query above.
        /// </summary>
        private static readonly IModifierQuery _deleteScanQueuesForUserForWorkstationQuery = Meldanix.Data.Delete<scanqueuexusrxws>.Where.Column(scanqueuexusrxws.Columns.USERNUM).Equals.Value.And
            .Column(scanqueuexusrxws.Columns.REGISTERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The WHERE on reguserxscanfmt.REGISTERNUM drops outer-joined rows that have no match, so
        /// only queues with a format row for the given workstation come back, each paired with its
        /// scanformat columns.
        /// </summary>
        private static readonly IQuery _getScanQueueXScanFormatQuery =
            Columns(scanformat.Columns.All, scanqueue.Columns.All)
                .From<scanqueue>()
                .LeftOuterJoin<reguserxscanfmt>().On.Column(scanqueue.Columns.QUEUENUM).Equals.Column(reguserxscanfmt.Columns.SCANQUEUENUM)
                .LeftOuterJoin<scanformat>().On.Column(scanformat.Columns.FORMATNUM).Equals.Column(reguserxscanfmt.Columns.SCANFORMATNUM)
                .Where.Column(reguserxscanfmt.Columns.REGISTERNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getDocumentTypeByScanQueue =
            Select.From<doctype>()
                .InnerJoin<scanqueuexit>().On.Column(doctype.Columns.ITEMTYPENUM).Equals.Column(scanqueuexit.Columns.ITEMTYPENUM)
                .Where.Column(scanqueuexit.Columns.QUEUENUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getRegUserXScanFormatQuery =
            Select.From<reguserxscanfmt>()
                .Where.Column(reguserxscanfmt.Columns.REGISTERNUM).Equals.Value
                    .And.Column(reguserxscanfmt.Columns.SCANQUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes every document-type link of one queue; InsertScanQueuexit adds links one at a
        /// time.
        /// </summary>
        private static readonly IModifierQuery _removeDocumentTypesFromScanQueue = Meldanix.Data.Delete<scanqueuexit>.Where
            .Column(scanqueuexit.Columns.QUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The SET placeholder comes before the two WHERE placeholders, so UpdateScanFormat has to
        /// pass the new format ID first.
        /// </summary>
        private static readonly IModifierQuery _updateScanFormat = Meldanix.Data.Update<reguserxscanfmt>.Set
            .Column(reguserxscanfmt.Columns.SCANFORMATNUM).Equals.Value
            .Where.Column(reguserxscanfmt.Columns.REGISTERNUM).Equals.Value.And.Column(reguserxscanfmt.Columns.SCANQUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// This and the next three count queries each return a single row holding one SQLCountOf
        /// aggregate over the QUEUENUM column.
        /// </summary>
        private static readonly IQuery _getCountofBatchesByScanQueuesAndStatusQuery =
                Select.Columns(Meldanix.Data.FunctionExtensions.SQLCountOf(archivedqueue.Columns.QUEUENUM))
                    .From<archivedqueue>()
                    .Where.Column(archivedqueue.Columns.QUEUENUM).Equals.Value
                        .And.Column(archivedqueue.Columns.STATUS).Equals.Value
                    .EndQuery;

        private static readonly IQuery _getCountofBatchesByScanQueueQuery =
                Select.Columns(Meldanix.Data.FunctionExtensions.SQLCountOf(archivedqueue.Columns.QUEUENUM))
                    .From<archivedqueue>()
                    .Where.Column(archivedqueue.Columns.QUEUENUM).Equals.Value
                    .EndQuery;

        private static readonly IQuery _getCountofCommittedBatches =
                Select.Columns(Meldanix.Data.FunctionExtensions.SQLCountOf(archivedcommitq.Columns.QUEUENUM))
                    .From<archivedcommitq>()
                    .EndQuery;

        private static readonly IQuery _getCountofBatchesByStatusQuery =
                Select.Columns(Meldanix.Data.FunctionExtensions.SQLCountOf(archivedqueue.Columns.QUEUENUM))
                    .From<archivedqueue>()
                    .Where.Column(archivedqueue.Columns.STATUS).Equals.Value
                    .EndQuery;

        /// <summary>
        /// KEYVALUE takes an InClauseList of queue IDs, and the UNITYOPERNUM placeholder is filled
        /// with 0 by the calling method, so only hooks with an operation number above zero match.
        /// </summary>
        private static readonly IQuery _getScriptIDByScanQueueIDAndScriptType =
            Select.From<vbscripthooks>()
                .Where.Column(vbscripthooks.Columns.KEYVALUE).In.Values
                    .And.Column(vbscripthooks.Columns.KEYKEYTYPE).Equals.Value
                    .And.Column(vbscripthooks.Columns.UNITYOPERNUM).GreaterThan.Value
                .EndQuery;

        private static readonly IQuery _getScriptIDsByScanQueueID =
            Select.From<vbscripthooks>()
                .Where.Column(vbscripthooks.Columns.KEYVALUE).In.Values
                    .And.Column(vbscripthooks.Columns.UNITYOPERNUM).GreaterThan.Value
                .EndQuery;

        private static readonly IQuery _getScanQueueByIDListQuery = From<scanqueue>().Where.Column(scanqueue.Columns.QUEUENUM).In.Values.EndQuery;

        /// <summary>
        /// The left join plus the IS NULL test keeps group memberships with no usergscanqueue row:
        /// if a user belongs to groups 3 and 7 and only group 7 has queue rows, just the row for
        /// group 3 comes back.
        /// </summary>
        private static readonly IQuery _getUserGroupsWithNoScanQueueAccessQuery =
            Columns(usergscanqueue.Columns.All, userxusergroup.Columns.All)
            .From<userxusergroup>()
            .LeftOuterJoin<usergscanqueue>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergscanqueue.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                    .And.Column(usergscanqueue.Columns.QUEUENUM).Is.Null
                .EndQuery;

        private static readonly IQuery _getUserGroupsScanQueueAccessQuery =
                From<usergscanqueue>()
                    .Where.Column(usergscanqueue.Columns.QUEUENUM).Equals.Value
                    .EndQuery;
        #endregion

        /// <summary>
        /// Internal, so code outside this assembly goes through one of the Create factories.
        /// </summary>
        internal ScanQueueContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new DatabaseContext from the data source name and hands it to the other
        /// overload.
        /// </summary>
        public static IScanQueueContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IScanQueueContext Create(DatabaseContext context)
        {
            return new ScanQueueContext(context);
        }

        /// <inheritdoc/>
        public IEnumerable<AggregateDataObject> GetScanQueueSortingRules(long sourceScanQueueID, long targetScanQueueID,
            IEnumerable<long> flagValues)
        {
            // Wraps the flag values so they fill the IN placeholder, which is the third and last
            // value of the sorting-rules query.
            InClauseList flagValuesList = new InClauseList(flagValues);
            return _context.Execute(_getScanQueueSortingRulesQuery, sourceScanQueueID, targetScanQueueID, flagValuesList);
        }

        /// <inheritdoc/>
        public IEnumerable<sqredirectjob> GetScanQueueSortingJobs(long sourceScanQueueID, IEnumerable<long> sortingType)
        {
            InClauseList sortingTypeInClause = new InClauseList(sortingType);
            var results = _context.Execute(_getScanQueueSortingJobsQuery, sourceScanQueueID, sortingTypeInClause);
            // The projection is a LINQ Select, so GetDataObject runs only when the caller
            // enumerates the result.
            return results.Select(x => x.GetDataObject<sqredirectjob>());

        }

        /// <inheritdoc/>
        public IEnumerable<scanqueuexuser> GetScanQueueXUsers()
        {
            // The zero fills the USERNUM greater-than placeholder and serves as the lower bound
            // that leaves out non-positive user numbers.
            long value = 0;
            return _context.Execute(_getAllScanQueueXUsersQuery, value).Select(x => x.GetDataObject<scanqueuexuser>());
        }

        /// <inheritdoc/>
        public IEnumerable<scanqueue> GetAllScanQueues()
        {
            long value = 0;
            return _context.Execute(_getAllScanQueuesQuery, value).Select(x => x.GetDataObject<scanqueue>());
        }

        /// <inheritdoc/>
        public IEnumerable<scanusergexclude> GetStatusQueueIDsByUsergroup(InClauseList chunk)
        {
            // The caller supplies the chunk already wrapped as an InClauseList of user group
            // numbers; no splitting is done here.
            var results = _context.Execute(_getStatusQueueIDsByUsergroup, chunk);
            return results.Select(x => x.GetDataObject<scanusergexclude>());
        }

        /// <inheritdoc/>
        public IEnumerable<scanusergexclude> GetVisibleStatusQueueIDs(long exclusion, InClauseList chunks)
        {
            // exclusion fills the FLAGS equality placeholder and chunks fills the USERGROUPNUM IN
            // list, matching the order in which the query declares them.
            var results = _context.Execute(_getVisibleStatusQueueIDs, exclusion, chunks);
            return results.Select(x => x.GetDataObject<scanusergexclude>());
        }

        /// <inheritdoc/>
        public List<scanqueuexusrxws> GetUserScanForWorkStation(long userId, long workStationId)
        {
            // ToList makes this the only query method that copies its rows into a list before
            // returning, so the caller gets a List it can index or count without running the query
            // again.
            return _context.Execute(_getScanQueueForUserForWorkstationQuery, userId, workStationId)
                .Select(x => x.GetDataObject<scanqueuexusrxws>()).ToList();
        }

        /// <inheritdoc/>
        public long RemoveScanQueueForWorkstationByUserID(long userId, long workStationId)
        {
            // Returns whatever long Execute gives back for the delete;
            // SaveScanQueuesForUserForWorkstation is the matching call to insert the new links.
            return _context.Execute(_deleteScanQueuesForUserForWorkstationQuery, userId, workStationId);
        }

        /// <inheritdoc/>
        public bool SaveScanQueuesForUserForWorkstation(List<scanqueuexusrxws> sqUserList)
        {
            // Hands the whole list to BulkInsert in one call and passes its bool result straight
            // back.
            return _context.BulkInsert(sqUserList);
        }

        /// <inheritdoc/>
        public IEnumerable<AggregateDataObject> GetScanQueuesByWorkStation(long workStationID) 
        {
            return _context.Execute(_getScanQueueXScanFormatQuery, workStationID);
        }

        /// <inheritdoc/>
        public IEnumerable<AggregateDataObject> GetDocumentTypesByScanQueue(long scanQueueID)
        {
            return _context.Execute(_getDocumentTypeByScanQueue, scanQueueID);
        }

        /// <inheritdoc/>
        public reguserxscanfmt GetDefaultScanFormatIDForScanQueue(long workstationID, long scanQueueID)
        {
            // FirstOrDefault yields null when no row matches, and the null-conditional then
            // returns null instead of calling GetDataObject, so callers must handle a missing
            // default format.
            return _context.Execute(_getRegUserXScanFormatQuery, workstationID, scanQueueID).FirstOrDefault()?.GetDataObject<reguserxscanfmt>();
        }

        /// <inheritdoc/>
        public long RemoveDocumentTypesFromScanQueue(long scanQueueId)
        {
            return _context.Execute(_removeDocumentTypesFromScanQueue, scanQueueId);
        }

        /// <inheritdoc/>
        public bool InsertScanQueuexit(scanqueuexit scanQueuexit)
        {
            return _context.Insert(scanQueuexit);
        }

        /// <inheritdoc/>
        public long UpdateScanFormat(long workstationID, long scanQueueID, long scanFormatID)
        {
            // The argument order differs from the method's parameters: scanFormatID fills the SET
            // placeholder, then workstationID and scanQueueID fill REGISTERNUM and SCANQUEUENUM.
            return _context.Execute(_updateScanFormat, scanFormatID, workstationID, scanQueueID);
        }

        /// <inheritdoc/>
        public bool InsertRegUserXScanFmt(reguserxscanfmt regUserxScanfmt)
        {
            return _context.Insert(regUserxScanfmt);
        }

        /// <inheritdoc/>
        public long GetScanQueueStatusCount(long queueID, long statusID)
        {
            // The count query yields one row, and GetSqlCount reads the aggregate through the same
            // QUEUENUM column the query counted.
            var result = _context.Execute(_getCountofBatchesByScanQueuesAndStatusQuery, queueID, statusID).FirstOrDefault()
               .GetSqlCount(archivedqueue.Columns.QUEUENUM);
            return result.Value;
        }

        /// <inheritdoc/>
        public long GetScanQueueBatchCount(long queueID)
        {
            var result = _context.Execute(_getCountofBatchesByScanQueueQuery, queueID).FirstOrDefault()
               .GetSqlCount(archivedqueue.Columns.QUEUENUM);
            return result.Value;
        }

        /// <inheritdoc/>
        public long GetArchivedCommitQueueCount()
        {
            // No placeholders, so this counts every row in archivedcommitq.
            var result = _context.Execute(_getCountofCommittedBatches).FirstOrDefault()
               .GetSqlCount(archivedcommitq.Columns.QUEUENUM);
            return result.Value;
        }

        /// <inheritdoc/>
        public long GetBatchCountByStatusId(long statusID)
        {
            var result = _context.Execute(_getCountofBatchesByStatusQuery, statusID).FirstOrDefault()
               .GetSqlCount(archivedqueue.Columns.QUEUENUM);
            return result.Value;
        }

        /// <inheritdoc/>
        public IEnumerable<vbscripthooks> GetScriptIDByScanQueueIDAndScriptType(InClauseList chunks, long scriptType)
        {
            // The trailing 0 fills the UNITYOPERNUM greater-than placeholder, after the queue ID
            // list and the script type.
            var queryRes = _context.Execute(_getScriptIDByScanQueueIDAndScriptType, chunks, scriptType, 0);
            return queryRes.Select(x => x.GetDataObject<vbscripthooks>());
        }

        /// <inheritdoc/>
        public IEnumerable<vbscripthooks> GetScriptIDsByScanQueueID(InClauseList chunks)
        {
            // Same as the method above without the script-type filter: the ID list, then 0 for the
            // UNITYOPERNUM bound.
            var queryRes = _context.Execute(_getScriptIDsByScanQueueID, chunks, 0);
            return queryRes.Select(x => x.GetDataObject<vbscripthooks>());
        }

        /// <inheritdoc/>
        public IEnumerable<scanqueue> GetScanQueueByID(InClauseList chunks)
        {
            // Returns the queues whose QUEUENUM is in the given list; IDs with no matching row are
            // simply missing from the result.
            var queryRes = _context.Execute(_getScanQueueByIDListQuery, chunks);
            return queryRes.Select(x => x.GetDataObject<scanqueue>());
        }

        /// <summary>
        /// Returns the raw joined rows, which carry both userxusergroup and usergscanqueue columns;
        /// the usergscanqueue columns come from the unmatched side of the left join.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetUserGroupsWithNoScanQueue(long userID)
        {
            return _context.Execute(_getUserGroupsWithNoScanQueueAccessQuery, userID);
        }

        /// <inheritdoc/>
        public IEnumerable<usergscanqueue> GetUserGroupsWithScanQueueAccess(long sqID)
        {
            // Lists every user-group row that grants access to the given queue ID.
            return _context.Execute(_getUserGroupsScanQueueAccessQuery, sqID).Select(x => x.GetDataObject<usergscanqueue>());
        }

        /// <inheritdoc/>
        public long UpdateScanQueue(scanqueue scanQueue)
        {
            // Passes the whole scanqueue object to the context's Update and returns its long
            // result.
            return _context.Update(scanQueue);
        }
    }
}
