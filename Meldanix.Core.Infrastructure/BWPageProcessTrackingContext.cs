/*
 * Tracks per-page processing for documents in the bwpageprocesstracking table through a
 * DatabaseContext. Static parameterized queries are built once per type and run with the caller's
 * values. Callers can read tracking rows for several documents, raise the usage count of chosen
 * pages, count untouched pages outside a page list, insert rows and delete a document's rows.
 * Every operation runs on the one context passed in, so a transaction from
 * ObtainDatabaseTransaction can group these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class BWPageProcessTrackingContext : IBWPageProcessTrackingContext
    {
        #region Queries

        /// <summary>
        /// The IN list is filled at execution time with the InClauseList of document ids.
        /// </summary>
        private static IQuery _bwpageProcessTrackingEntriesByDocIdsQuery = Select.From<bwpageprocesstracking>()
            .Where.Column(bwpageprocesstracking.Columns.ITEMNUM).In.Values.EndQuery;

        // Pass in item id, list of pages, and usage count < x
        private static long UsageCount = 1;

        /// <summary>
        /// Counts one item's rows whose page number is not in the given list and whose usage count
        /// is below UsageCount. Static initializers run in textual order, so UsageCount must stay
        /// declared above this query and the increment query, or both would capture 0.
        /// </summary>
        private static IQuery _bwPageProcessTrackingEntryCountNotInListAndUntouchedQuery = Select
            .Columns(bwpageprocesstracking.Columns.ITEMNUM.SQLCountOf()).From<bwpageprocesstracking>()
            .Where.Column(bwpageprocesstracking.Columns.ITEMNUM).Equals.Value
            .And.Column(bwpageprocesstracking.Columns.ITEMPAGENUM).NotIn.Values
            .And.Column(bwpageprocesstracking.Columns.USAGECOUNT).LessThan.ConstantValue(UsageCount)
            .EndQuery;

        /// <summary>
        /// Adds UsageCount to the count of each listed page of one item. For example, a page at 0
        /// becomes 1 and so no longer matches the count query.
        /// </summary>
        private static IModifierQuery _bwPageProcessTrackingUsageCountIncrementQuery =
            Update<bwpageprocesstracking>.Set.Column(bwpageprocesstracking.Columns.USAGECOUNT)
                .Equals.ThisColumn.Plus.ConstantValue(UsageCount)
            .Where.Column(bwpageprocesstracking.Columns.ITEMNUM).Equals.Value
                .And.Column(bwpageprocesstracking.Columns.ITEMPAGENUM).In.Values
            .EndQuery;

        private static IModifierQuery _bwPageProcessTrackingDeleteByDocumentIdQuery =
            Delete<bwpageprocesstracking>.Where.Column(bwpageprocesstracking.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        #endregion Queries
        
        private DatabaseContext _context;

        public BWPageProcessTrackingContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Each call builds its own DatabaseContext from the data source name.
        /// </summary>
        public static IBWPageProcessTrackingContext Create(string datasourcename)
        {
            return Create(new DatabaseContext(datasourcename));
        }
        public static IBWPageProcessTrackingContext Create(DatabaseContext context)
        {
            return new BWPageProcessTrackingContext(context);
        }

        /// <summary>
        /// Deletes all BWPageProcessTracking entries that correspond to this document id.
        /// Caller is responsible for beginning and ending transaction.
        /// </summary>
        public void DeleteProcessTrackingEntriesByDocumentId(long documentId)
        {
            _context.Execute(_bwPageProcessTrackingDeleteByDocumentIdQuery, documentId);
        }

        public IEnumerable<bwpageprocesstracking> GetTrackingEntriesForDocuments(InClauseList docIds)
        {
            return _context.Execute(_bwpageProcessTrackingEntriesByDocIdsQuery, docIds)
                .Select(x => x.GetDataObject<bwpageprocesstracking>());
        }

        /// <summary>
        /// Single() throws unless the count query yields exactly one row. The result is the number
        /// of the document's pages outside pageIndicesClauseList whose usage count is still below
        /// UsageCount.
        /// </summary>
        public long? AreAllPagesProcessed(long docId, InClauseList pageIndicesClauseList)
        {
            return _context.Execute(_bwPageProcessTrackingEntryCountNotInListAndUntouchedQuery, docId, pageIndicesClauseList).Single()
                .GetSqlCount(bwpageprocesstracking.Columns.ITEMNUM).Value;
        }

        /// <summary>
        /// Only existing rows are incremented. Listed pages with no row for docId are not created.
        /// </summary>
        public long UpdatePageUsage(long docId, InClauseList pageIndicesClauseList)
        {
            return _context.Execute(_bwPageProcessTrackingUsageCountIncrementQuery, docId, pageIndicesClauseList);
        }

        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            return _context.BeginTransaction();
        }

        public bool CreateProcessTrackingEntries(bwpageprocesstracking dbobject)
        {
            return _context.Insert(dbobject, false);
        }

        /// <summary>
        /// DateTimeOffset.DateTime drops the offset, giving the database clock time with Kind
        /// Unspecified.
        /// </summary>
        public DateTime GetDatabaseDateTime()
        {
            return _context.GetDatabaseDateTimeOffset().DateTime;
        }
    }
}
