/*
 * Finds rows in the lifecycle tables that point at states missing from lcxstate or at documents
 * missing from itemdata, deletes those rows, and fixes itemlc status values that disagree with
 * itemdata. Each public method opens a new DatabaseContext for the stored data source name. It
 * splits its id input into groups of at most MaxInClauseLength, runs one static query per group,
 * and, for reads, adds each group's results to one array. Get and Delete methods come in pairs per
 * table: a Get returns the dangling state or document numbers, and the caller passes them to the
 * matching Delete. Calls share nothing except the data source name and the static, prebuilt query
 * objects.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    /// <summary>
    /// No DatabaseContext is kept between calls. A Delete acts only on the ids the caller hands it,
    /// so it sees what a Get found only if the caller passes that Get's result back.
    /// </summary>
    internal class WorkItemReferentialIntegrityDataAccess : DataAccessBase, IWorkItemReferentialIntegrityDataAccess
    {
        /// <summary>
        /// Largest number of ids put in one IN list. For example, 2500 lifecycle ids become groups
        /// of 1000, 1000 and 500, which means three query executions.
        /// </summary>
        private const int MaxInClauseLength = 1000;

        /// <summary>
        /// Passed unchanged to every DatabaseContext the methods create. It is set once in the
        /// constructor and never changed.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// Stores the name without checking it. A null or unknown name fails only when a method
        /// first builds a DatabaseContext.
        /// </summary>
        public WorkItemReferentialIntegrityDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Returns the statenum of itemlc rows in the given lifecycles whose lifecycle/state pair
        /// has no lcxstate row but whose item still exists in itemdata. Rows whose item is gone are
        /// left to GetDeletedDocumentIdsReferencedByItemLCRows.
        /// </summary>
        public long[] GetDeletedQueueIdsReferencedByItemLCRows(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            List<long> ids = new List<long>();
            // DISTINCT works only within one group, so the same state can appear more than once.
            // For example, if statenum 7 is referenced by lcnum 5 in the first group and by lcnum
            // 2000 in the second, the array holds 7 twice. The groups are appended in order, so
            // the array as a whole is not sorted.
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedQueueIdsReferencedByItemLCQuery, lcIds);
                // Only the STATENUM column is selected, so statenum is the only field read from
                // the mapped itemlc object.
                var queueIds = queueIdRows.Select(o => o.GetDataObject<itemlc>().statenum);
                ids.AddRange(queueIds);
            }
            // With no lifecycle ids there are no groups and no queries, so the result is an empty
            // array.
            return ids.ToArray();
        }

        /// <summary>
        /// The delete matches on statenum alone. It removes every itemlc row that holds one of
        /// these states, whatever its lifecycle. An empty input runs no statement.
        /// </summary>
        public void DeleteItemLC_Queue(IEnumerable<long> queueIds)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            foreach (var idsChunk in queueIds.Chunk(MaxInClauseLength))
            {
                var qIds = new InClauseList(idsChunk);
                dbContext.Execute(_deleteOrphanedQueueItemLCsQuery, qIds);
            }
        }

        /// <summary>
        /// Same search as the itemlc version, against workitemlc. Only rows with the content type
        /// constant 1 are considered, and itemdata is matched on contentnum instead of itemnum.
        /// </summary>
        public long[] GetDeletedQueueIdsReferencedByWorkItemLCRows(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedQueueIdsReferencedByWorkItemLCQuery, lcIds);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<workitemlc>().statenum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Like DeleteItemLC_Queue, this deletes by statenum alone, with no lifecycle or content
        /// type condition, so workitemlc rows of any content type holding these states are removed.
        /// </summary>
        public void DeleteWorkItemLC_Queue(IEnumerable<long> queueIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var idsChunk in queueIds.Chunk(MaxInClauseLength))
            {
                var qIds = new InClauseList(idsChunk);
                dbContext.Execute(_deleteOrphanedQueueWorkItemLCsQuery, qIds);
            }
        }

        /// <summary>
        /// Same search against workitemlcunavail, limited to content type 1 and to rows whose
        /// contentnum still exists in itemdata.
        /// </summary>
        public long[] GetDeletedQueueIdsReferencedByWorkItemLCUnavailRows(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedQueueIdsReferencedByWorkItemLCUnavailQuery, lcIds);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<workitemlcunavail>().statenum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Deletes workitemlcunavail rows by statenum only, in groups of at most MaxInClauseLength.
        /// </summary>
        public void DeleteWorkItemLCUnavail_Queue(IEnumerable<long> queueIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var idsChunk in queueIds.Chunk(MaxInClauseLength))
            {
                var qIds = new InClauseList(idsChunk);
                dbContext.Execute(_deleteOrphanedQueueWorkItemLCUnavailsQuery, qIds);
            }
        }

        /// <summary>
        /// Returns the itemnum of itemlc rows in the given lifecycles that have no matching
        /// itemdata row. Duplicates can repeat across groups, just as in the state queries.
        /// </summary>
        public long[] GetDeletedDocumentIdsReferencedByItemLCRows(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var rewrite = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedDocIdsReferencedByItemLCQuery, rewrite);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<itemlc>().itemnum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Runs one delete for each pair of a lifecycle group and a document group. For example,
        /// 2500 lifecycle ids and 1500 document ids give 3 × 2 = 6 executions. If either input is
        /// empty, nothing is deleted.
        /// </summary>
        public void DeleteItemLC_Document(IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var lifeCycleIdChunks in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(lifeCycleIdChunks);
                // docIds is enumerated again for every lifecycle group, so a lazily built sequence
                // is re-run each time.
                foreach (var docIdChunk in docIds.Chunk(MaxInClauseLength))
                {
                    var dIds = new InClauseList(docIdChunk);
                    // Arguments bind in the order the IN lists appear in the query: lifecycle ids
                    // first, then document ids.
                    dbContext.Execute(_deleteOrphanedDocItemLCsQuery, lcIds, dIds);
                }
            }
        }

        /// <summary>
        /// Reads contentnum, not itemnum, because workitemlc stores the document number in that
        /// column. Only content type 1 rows are considered.
        /// </summary>
        public long[] GetDeletedDocumentIdsReferencedByWorkItemLCRows(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var rewrite = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedDocIdsReferencedByWorkItemLCQuery, rewrite);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<workitemlc>().contentnum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Same cross-product delete as DeleteItemLC_Document. The query also keeps only content
        /// type 1 rows, so rows of other content types with matching numbers stay.
        /// </summary>
        public void DeleteWorkItemLC_Document(IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var lifeCycleIdChunks in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(lifeCycleIdChunks);
                foreach (var docIdChunk in docIds.Chunk(MaxInClauseLength))
                {
                    var dIds = new InClauseList(docIdChunk);
                    dbContext.Execute(_deleteOrphanedDocWorkItemLCsQuery, lcIds, dIds);
                }
            }
        }

        /// <summary>
        /// Returns contentnum values from content type 1 workitemlcunavail rows in the given
        /// lifecycles whose document is missing from itemdata.
        /// </summary>
        public long[] GetDeletedDocumentIdsReferencedByWorkItemLCUnavailRows(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedDocIdsReferencedByWorkItemLCUnavailQuery, lcIds);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<workitemlcunavail>().contentnum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Deletes workitemlcunavail rows matching both a lifecycle group and a document group,
        /// limited to content type 1.
        /// </summary>
        public void DeleteWorkItemLCUnavail_Document(IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var lifeCycleIdChunks in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(lifeCycleIdChunks);
                foreach (var docIdChunk in docIds.Chunk(MaxInClauseLength))
                {
                    var dIds = new InClauseList(docIdChunk);
                    dbContext.Execute(_deleteOrphanedDocWorkItemLCUnavailsQuery, lcIds, dIds);
                }
            }
        }

        /// <summary>
        /// itemlcxuser keeps the document number in itemnum. The query has no content type
        /// condition.
        /// </summary>
        public long[] GetDeletedDocumentIdsReferencedByItemLCxUserRows(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedDocIdsReferencedByItemLCxUserQuery, lcIds);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<itemlcxuser>().itemnum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Deletes itemlcxuser rows whose lcnum and itemnum both fall in the current groups. If
        /// either list is empty, no statement runs.
        /// </summary>
        public void DeleteItemLCxUser_Document(IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var lifeCycleIdChunks in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(lifeCycleIdChunks);
                foreach (var docIdChunk in docIds.Chunk(MaxInClauseLength))
                {
                    var dIds = new InClauseList(docIdChunk);
                    dbContext.Execute(_deleteOrphanedDocItemLCXUsersQuery, lcIds, dIds);
                }
            }
        }

        /// <summary>
        /// Returns contentnum values from content type 1 workitemlcxassignment rows in the given
        /// lifecycles that have no itemdata row.
        /// </summary>
        public long[] GetDeletedDocumentIdsReferencedByWorkItemLCxAssignmentRows(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var ids = new List<long>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDeletedDocIdsReferencedByWorkItemLCXAssignmentsQuery, lcIds);
                var queueIds = queueIdRows.Select(o => o.GetDataObject<workitemlcxassignment>().contentnum);
                ids.AddRange(queueIds);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Same cross-product delete for workitemlcxassignment, restricted to content type 1.
        /// </summary>
        public void DeleteWorkItemLCxAssignment_Document(IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var lifeCycleIdChunks in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(lifeCycleIdChunks);
                foreach (var docIdChunk in docIds.Chunk(MaxInClauseLength))
                {
                    var dIds = new InClauseList(docIdChunk);
                    dbContext.Execute(_deleteOrphanedDocWorkItemLCXAssignmentsQuery, lcIds, dIds);
                }
            }
        }

        /// <summary>
        /// Returns each itemlc row whose status disagrees with its item's status, paired with the
        /// value the code derives for it. The declared return type is IEnumerable, but the object
        /// returned is an array.
        /// </summary>
        public IEnumerable<Tuple<itemlc, long>> GetDocumentWithInconsistentStatus(IEnumerable<long> lifeCycleIds)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            var results = new List<Tuple<itemlc, long>>();
            foreach (var ildsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(ildsChunk);
                var queueIdRows = dbContext.Execute(_getDocIdsWithWrongStatusInItemLCsQuery, lcIds);
                foreach (var row in queueIdRows)
                {
                    var itemlc = row.GetDataObject<itemlc>();
                    // The joined query returns both tables in one row, so itemdata's STATUS is
                    // read from the same row as the itemlc columns.
                    var itemdata = row.GetDataObject<itemdata>();
                    // The paired value is 16 when itemdata's status is 16 and 0 otherwise. For
                    // example, itemlc status 16 with itemdata status 3 gives 0, and itemlc status
                    // 0 with itemdata status 16 gives 16.
                    results.Add(new Tuple<itemlc, long>(itemlc, itemdata.status == 16L ? 16L : 0L));
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Sets status to newStatus on itemlc rows of one document in the given lifecycles. Rows
        /// that already have newStatus are skipped by the query.
        /// </summary>
        public void UpdateDocumentStatus(IEnumerable<long> lifeCycleIds, long docId, long newStatus)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            foreach (var idsChunk in lifeCycleIds.Chunk(MaxInClauseLength))
            {
                var lcIds = new InClauseList(idsChunk);
                // Values bind in the order of the query's placeholders: the SET value, the
                // lifecycle IN list, the itemnum value, and then newStatus again for the NotEquals
                // test. Reordering these arguments would write the wrong columns.
                dbContext.Execute(_updateDocStatusItemLCsQuery, newStatus, lcIds, docId, newStatus);
            }
        }

        /// <summary>
        /// NotExists keeps only rows whose lifecycle/state pair is missing from lcxstate. Exists
        /// keeps only rows whose item is still in itemdata. Both subqueries are correlated on the
        /// outer itemlc row.
        /// </summary>
        private static readonly IQuery _getDeletedQueueIdsReferencedByItemLCQuery =
        Select.Distinct.Columns(itemlc.Columns.STATENUM).From<itemlc>()
            .Where.Column(itemlc.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<lcxstate>().Where
                    .Column(itemlc.Columns.LCNUM).Equals.Column(lcxstate.Columns.LCNUM)
                    .And.Column(itemlc.Columns.STATENUM).Equals.Column(lcxstate.Columns.STATENUM).EndQuery)
            .And.Exists(
                Select.From<itemdata>().Where
                    .Column(itemlc.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).EndQuery)
            .OrderAscendingBy.Column(itemlc.Columns.STATENUM)
        .EndQuery;

        /// <summary>
        /// Has a single IN list on statenum, so each call passes one group of state ids.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedQueueItemLCsQuery =            
            Delete<itemlc>.Where
                .Column(itemlc.Columns.STATENUM).In.Values.EndQuery;

        /// <summary>
        /// Same shape as the itemlc state query, plus a content type filter. Existence in itemdata
        /// is tested through contentnum.
        /// </summary>
        private static readonly IQuery _getDeletedQueueIdsReferencedByWorkItemLCQuery =
        Select.Distinct.Columns(workitemlc.Columns.STATENUM).From<workitemlc>()
        .Where.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
            .And.Column(workitemlc.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<lcxstate>().Where
                    .Column(workitemlc.Columns.LCNUM).Equals.Column(lcxstate.Columns.LCNUM)
                    .And.Column(workitemlc.Columns.STATENUM).Equals.Column(lcxstate.Columns.STATENUM).EndQuery)
            .And.Exists(
                Select.From<itemdata>().Where
                    .Column(workitemlc.Columns.CONTENTNUM).Equals.Column(itemdata.Columns.ITEMNUM).EndQuery)
            .OrderAscendingBy.Column(workitemlc.Columns.STATENUM)
        .EndQuery;

        /// <summary>
        /// Deletes workitemlc rows by statenum only. It has no content type condition, unlike the
        /// select that finds the states.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedQueueWorkItemLCsQuery =
        Delete<workitemlc>.Where.Column(workitemlc.Columns.STATENUM).In.Values.EndQuery;

        /// <summary>
        /// Mirrors the workitemlc state query for workitemlcunavail.
        /// </summary>
        private static readonly IQuery _getDeletedQueueIdsReferencedByWorkItemLCUnavailQuery =
        Select.Distinct.Columns(workitemlcunavail.Columns.STATENUM).From<workitemlcunavail>()
            .Where.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
            .And.Column(workitemlcunavail.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<lcxstate>().Where
                    .Column(workitemlcunavail.Columns.LCNUM).Equals.Column(lcxstate.Columns.LCNUM)
                    .And.Column(workitemlcunavail.Columns.STATENUM).Equals.Column(lcxstate.Columns.STATENUM).EndQuery)
            .And.Exists(
                Select.From<itemdata>().Where
                    .Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Column(itemdata.Columns.ITEMNUM).EndQuery)
            .OrderAscendingBy.Column(workitemlcunavail.Columns.STATENUM)
        .EndQuery;

        /// <summary>
        /// Deletes workitemlcunavail rows by statenum only.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedQueueWorkItemLCUnavailsQuery =
        Delete<workitemlcunavail>.Where.Column(workitemlcunavail.Columns.STATENUM).In.Values.EndQuery;

        /// <summary>
        /// Correlated NotExists on itemdata by itemnum. It returns each missing document once per
        /// group, sorted ascending.
        /// </summary>
        private static readonly IQuery _getDeletedDocIdsReferencedByItemLCQuery =
        Select.Distinct.Columns(itemlc.Columns.ITEMNUM).From<itemlc>()
            .Where.Column(itemlc.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<itemdata>().Where
                    .Column(itemdata.Columns.ITEMNUM).Equals.Column(itemlc.Columns.ITEMNUM).EndQuery)
            .OrderAscendingBy.Column(itemlc.Columns.ITEMNUM)
        .EndQuery;

        /// <summary>
        /// A row is deleted only if its lcnum is in the first list and its itemnum is in the
        /// second, so documents outside the given lifecycles are not touched.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedDocItemLCsQuery =
        Delete<itemlc>.Where
            .Column(itemlc.Columns.LCNUM).In.Values
                .And.Column(itemlc.Columns.ITEMNUM).In.Values.EndQuery;

        /// <summary>
        /// Returns distinct contentnum values of content type 1 workitemlc rows whose document has
        /// no itemdata row.
        /// </summary>
        private static readonly IQuery _getDeletedDocIdsReferencedByWorkItemLCQuery =
        Select.Distinct.Columns(workitemlc.Columns.CONTENTNUM).From<workitemlc>()
        .Where.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
            .And.Column(workitemlc.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<itemdata>()
                    .Where.Column(itemdata.Columns.ITEMNUM).Equals.Column(workitemlc.Columns.CONTENTNUM).EndQuery)
            .OrderAscendingBy.Column(workitemlc.Columns.CONTENTNUM)
        .EndQuery;

        /// <summary>
        /// The content type filter here matches the select above, so deletes reach only the rows
        /// that query could report.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedDocWorkItemLCsQuery =
        Delete<workitemlc>.Where
        .Column(workitemlc.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
        .And.Column(workitemlc.Columns.LCNUM).In.Values
        .And.Column(workitemlc.Columns.CONTENTNUM).In.Values.EndQuery;

        /// <summary>
        /// Same missing-document search for workitemlcunavail.
        /// </summary>
        private static readonly IQuery _getDeletedDocIdsReferencedByWorkItemLCUnavailQuery =
        Select.Distinct.Columns(workitemlcunavail.Columns.CONTENTNUM).From<workitemlcunavail>()
            .Where.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
            .And.Column(workitemlcunavail.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<itemdata>()
                    .Where.Column(itemdata.Columns.ITEMNUM).Equals.Column(workitemlcunavail.Columns.CONTENTNUM).EndQuery)
            .OrderAscendingBy.Column(workitemlcunavail.Columns.CONTENTNUM)
        .EndQuery;

        /// <summary>
        /// The delete takes two IN lists and the content type filter.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedDocWorkItemLCUnavailsQuery =
        Delete<workitemlcunavail>.Where
        .Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
        .And.Column(workitemlcunavail.Columns.LCNUM).In.Values
        .And.Column(workitemlcunavail.Columns.CONTENTNUM).In.Values.EndQuery;

        /// <summary>
        /// itemlcxuser has no content type column in these queries. Orphans are found by itemnum
        /// alone within the given lifecycles.
        /// </summary>
        private static readonly IQuery _getDeletedDocIdsReferencedByItemLCxUserQuery =
        Select.Distinct.Columns(itemlcxuser.Columns.ITEMNUM).From<itemlcxuser>()
            .Where.Column(itemlcxuser.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<itemdata>()
                    .Where.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemlcxuser.Columns.ITEMNUM).EndQuery)
            .OrderAscendingBy.Column(itemlcxuser.Columns.ITEMNUM)
        .EndQuery;

        /// <summary>
        /// Deletes itemlcxuser rows matching both id lists.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedDocItemLCXUsersQuery =
        Delete<itemlcxuser>
        .Where.Column(itemlcxuser.Columns.LCNUM).In.Values
        .And.Column(itemlcxuser.Columns.ITEMNUM).In.Values.EndQuery;

        /// <summary>
        /// Missing-document search for workitemlcxassignment, limited to content type 1.
        /// </summary>
        private static readonly IQuery _getDeletedDocIdsReferencedByWorkItemLCXAssignmentsQuery =
        Select.Distinct.Columns(workitemlcxassignment.Columns.CONTENTNUM).From<workitemlcxassignment>()
            .Where.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
            .And.Column(workitemlcxassignment.Columns.LCNUM).In.Values
            .And.NotExists(
                Select.From<itemdata>()
                    .Where.Column(itemdata.Columns.ITEMNUM).Equals.Column(workitemlcxassignment.Columns.CONTENTNUM).EndQuery)
            .OrderAscendingBy.Column(workitemlcxassignment.Columns.CONTENTNUM)
        .EndQuery;

        /// <summary>
        /// The delete takes two IN lists plus the content type filter.
        /// </summary>
        private static readonly IModifierQuery _deleteOrphanedDocWorkItemLCXAssignmentsQuery =
        Delete<workitemlcxassignment>.Where
        .Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)1) // CONTENT_TYPE_INSTANCE
        .And.Column(workitemlcxassignment.Columns.LCNUM).In.Values
        .And.Column(workitemlcxassignment.Columns.CONTENTNUM).In.Values.EndQuery;

        /// <summary>
        /// Picks two mismatches only: itemlc status 0 while itemdata status is 16, and itemlc
        /// status 16 while itemdata status is anything else. An itemlc status other than 0 or 16 is
        /// never returned. The outer scope keeps the OR from escaping the lifecycle IN condition.
        /// </summary>
        private static readonly IQuery _getDocIdsWithWrongStatusInItemLCsQuery =
        Select.Columns(itemlc.Columns.All, itemdata.Columns.STATUS).From<itemlc>().InnerJoin<itemdata>()
            .On.Column(itemlc.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemlc.Columns.LCNUM).In.Values
                .And.BeginScope
                .BeginScope.Column(itemlc.Columns.STATUS).Equals.ConstantValue(0)
                    .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(16).EndScope
                .Or.BeginScope.Column(itemlc.Columns.STATUS).Equals.ConstantValue(16)
                    .And.Column(itemdata.Columns.STATUS).NotEquals.ConstantValue(16).EndScope.EndScope
                .OrderAscendingBy.Column(itemlc.Columns.ITEMNUM)
        .EndQuery;

        /// <summary>
        /// Four placeholders in order: the new status, the lifecycle list, the document number, and
        /// the status to exclude. Excluding rows already at the target status keeps unchanged rows
        /// out of the update.
        /// </summary>
        private static readonly IModifierQuery _updateDocStatusItemLCsQuery =
            Update<itemlc>.Set.Column(itemlc.Columns.STATUS).Equals.Value
            .Where.Column(itemlc.Columns.LCNUM).In.Values
                .And.Column(itemlc.Columns.ITEMNUM).Equals.Value
                .And.Column(itemlc.Columns.STATUS).NotEquals.Value.EndQuery;
    }
}
