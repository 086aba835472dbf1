using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using MeldanixData = Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access object for reading and writing BW page processing
    /// tracking entries.
    /// </summary>
    public class BWPageProcessTrackingDataAccess : IBWPageProcessTrackingDataAccess
    {
        private readonly DatabaseContext _dbContext;

        public BWPageProcessTrackingDataAccess(DatabaseContext context)
        {
            Guard.VerifyArgumentNotNull(context);
            _dbContext = context;
        }

        /// <summary>
        /// Gets all of the Brainware page processing tracking entries for
        /// the provided collection of document IDs.
        /// </summary>
        /// <param name="docIds">
        /// IDs of the documents to get Brainware page
        /// processing tracking entries for.
        /// </param>
        /// <returns>
        /// An enumerable collection of Brainware page processing tracking
        /// entries for the provided documents.
        /// </returns>
        public IEnumerable<bwpageprocesstracking> GetTrackingEntriesForDocuments(IEnumerable<long> docIds)
        {
            Guard.VerifyArgumentNotNull(docIds);
            // The IDs are split into chunks so that each IN list stays bounded. Results are lazy,
            // so the queries run only when the caller enumerates them, once for each enumeration.
            return BatchDataUtilities.Chunk(docIds)
                .SelectMany(chunk =>
                    _dbContext.Execute(
                        _bwpageProcessTrackingEntriesByDocIdsQuery,
                        new InClauseList(chunk)))
                .Select(ado => ado.GetDataObject<bwpageprocesstracking>());
        }

        /// <summary>
        /// Creates a new Brainware page processing tracking entry for
        /// each page in the provided list.
        /// </summary>
        /// <param name="documentId">ID of the document with the pages to track.</param>
        /// <param name="pageIds">IDs of the pages to create tracking entries for.</param>
        public void CreateProcessTrackingEntries(long documentId, IReadOnlyCollection<long> pageIds)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            Guard.VerifyArgumentNotNull(pageIds);
            // An empty page list is rejected rather than opening a transaction that writes
            // nothing.
            Guard.VerifyArgumentGreaterThanZero(pageIds.Count(), nameof(pageIds));
            // Every entry is stamped with the same time, taken from the database clock rather than
            // the local machine.
            var dbTime = DataSource.GetDataSourceTime(_dbContext.DataSourceName);
            using DatabaseTransaction trans = _dbContext.BeginTransaction();
            foreach (var pageId in pageIds)
            {
                var newEntry = new bwpageprocesstracking
                {
                    itemnum = documentId,
                    itempagenum = pageId,
                    exportedtimestamp = dbTime,
                    usagecount = 0,
                };
                // With performUpdate false, an existing row is not overwritten, and the insert is
                // expected to report false.
                if (!_dbContext.Insert(newEntry))
                {
                    // One failed insert rolls back all the entries written for this document, so
                    // the document is tracked all or nothing.
                    trans.Rollback();
                    throw new System.InvalidOperationException(
                        "Failed to write Brainware page process tracking entries.");
                }
            }
            trans.Commit();
        }

        /// <summary>
        /// Deletes all Brainware page processing tracking entries for the
        /// document with the provided ID, if any exist.
        /// </summary>
        /// <param name="documentId">ID of the document to delete entries for.</param>
        public void DeleteProcessTrackingEntriesByDocumentId(long documentId)
        {
            // The delete is not guarded, and a document with no entries deletes nothing without
            // error.
            _dbContext.Execute(_bwPageProcessTrackingDeleteByDocumentIdQuery, documentId);
        }

        /// <summary>
        /// Determines if a document has had all of its pages processed to 
        /// the expected cutoff level, and has no other unexpected Brainware
        /// processed pages associated with it.
        /// </summary>
        /// <param name="docId">Document ID to check page processing for.</param>
        /// <param name="pageIndices">
        /// List of indices of the pages that are expected to have been processed.
        /// </param>
        /// <returns>
        /// True if all of the pages in the provided list of indices and no others
        /// are marked as processed for the given document, otherwise false.
        /// </returns>
        public bool AreAllPagesProcessed(long docId, IEnumerable<long> pageIndices)
        {
            Guard.VerifyArgumentGreaterThanZero(docId, nameof(docId));
            // The page indices are enumerated here and again at 445, so a one-shot sequence would
            // leave the IN list empty.
            foreach (long pageIndex in pageIndices)
            {
                Guard.VerifyArgumentGreaterThanEqualZero(pageIndex, nameof(pageIndex));
            }
            var indexClauseList = new MeldanixData.InClauseList(pageIndices);
            // The query counts untouched rows whose page is not in the list. For example, with
            // tracked pages 1, 2 and 5 and an expected list of 1 and 2, page 5 has usagecount 0,
            // so the count is 1 and the result is false.
            return _dbContext.Execute(
                _bwPageProcessTrackingEntryCountNotInListAndUntouchedQuery,
                docId, indexClauseList)
                .Single()
                .GetSqlCount(bwpageprocesstracking.Columns.ITEMNUM)
                == 0;
        }

        /// <summary>
        /// Updates the usage count for the provided collection of pages
        /// on the document with the provided ID.
        /// </summary>
        /// <param name="docId">ID of the document to update page usage for.</param>
        /// <param name="pageIndices">A collection of indices of the doc pages to update.</param>
        public void UpdatePageUsage(long docId, IEnumerable<long> pageIndices)
        {
            // Unlike the other methods, the document ID and the indices are not validated here.
            var indexClauseList = new MeldanixData.InClauseList(pageIndices);
            _dbContext.Execute(
                _bwPageProcessTrackingUsageCountIncrementQuery,
                docId, indexClauseList);
        }

        // Gets the Brainware page processing tracking rows for a set of documents.
        // This is a database query that finds all of the BRainware page processing tracking 
        // entries for the expected documents.  The bwpageprocesstracking table
        // has the ID of a document and a page of a document that has been processed
        // by Brainware.
        private static readonly IQuery _bwpageProcessTrackingEntriesByDocIdsQuery =
            Select.From<bwpageprocesstracking>()
                .Where
                    .Column(bwpageprocesstracking.Columns.ITEMNUM)
                    .In.Values
                .EndQuery;

        // Counts the number of bwpageprocesstracking rows for the given document
        // that do not have a page included in the list provided and have also never
        // been touched (their usage count is zero).  These rows represent pages
        // that were processed that shouldn't have been for some reason, whether that
        // be due to an error or user manipulation. This query
        // returns a value that is equal to 0 if all pages meant to be processed
        // were processed, and no other pages from the document were processed.
        private static readonly IQuery _bwPageProcessTrackingEntryCountNotInListAndUntouchedQuery =
            Select.Columns(FunctionExtensions.SQLCountOf(bwpageprocesstracking.Columns.ITEMNUM)).From<bwpageprocesstracking>()
            .Where
            .Column(bwpageprocesstracking.Columns.ITEMNUM)
            .Equals.Value
            .And.Column(bwpageprocesstracking.Columns.ITEMPAGENUM)
            .NotIn.Values
            .And.Column(bwpageprocesstracking.Columns.USAGECOUNT)
            .LessThan
            .ConstantValue(1)
            .EndQuery;

        // Increments the usage count for all bwpageprocesstracking entries
        // for a given document, restricted to the pages in the given list.
        private static readonly IModifierQuery _bwPageProcessTrackingUsageCountIncrementQuery =
            Update<bwpageprocesstracking>.Set.Column(bwpageprocesstracking.Columns.USAGECOUNT)
            .Equals.ThisColumn.Plus
            .ConstantValue(1)
            .Where
            .Column(bwpageprocesstracking.Columns.ITEMNUM)
            .Equals.Value.And
            .Column(bwpageprocesstracking.Columns.ITEMPAGENUM).In.Values
            .EndQuery;

        // Deletes all bwpageprocesstracking entries for the document with the provided
        // ID. This does not fail, if there are no bwpageprocesstracking entries for
        // the given document.
        private static readonly IModifierQuery _bwPageProcessTrackingDeleteByDocumentIdQuery =
            Delete<bwpageprocesstracking>.Where
            .Column(bwpageprocesstracking.Columns.ITEMNUM)
            .Equals.Value
            .EndQuery;
    }
}
