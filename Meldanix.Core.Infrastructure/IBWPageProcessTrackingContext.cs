using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Tracks which document pages have had markups processed, in a form kept for backwards
    /// compatibility.
    /// </summary>
    public interface IBWPageProcessTrackingContext
    {
        /// <summary>
        /// Deletes the backwards compatible markup process tracking entries associated with the document ID
        /// </summary>
        /// <param name="documentId">document ID</param>
        void DeleteProcessTrackingEntriesByDocumentId(long documentId);

        /// <summary>
        /// Backwards compatible query to obtain process tracking entries for a collection of documents.
        /// </summary>
        /// <param name="docIds">doc IDs to query for</param>
        /// <returns>A collection of backwards compatible markup process tracking info. </returns>
        IEnumerable<bwpageprocesstracking> GetTrackingEntriesForDocuments(InClauseList docIds);

        /// <summary>
        /// Determines whether a collection of pages have had markups processed on them
        /// </summary>
        /// <param name="docId">The doc ID to query for</param>
        /// <param name="pageIndicesClauseList">The page indices associated with the doc to query for</param>
        /// <returns>True if all the pages have been process already or False if one of the pages has not been process</returns>
        long? AreAllPagesProcessed(long docId, InClauseList pageIndicesClauseList);

        /// <summary>
        /// Update the last usedtime of an processing tracking entries
        /// </summary>
        /// <param name="docId">doc Id of the time to update</param>
        /// <param name="pageIndicesClauseList">collection of page indices to search for</param>
        /// <returns>units affected</returns>
        long UpdatePageUsage(long docId, InClauseList pageIndicesClauseList);

        /// <summary>
        /// Grab a transaction to use to save multiple page data at once
        /// </summary>
        /// <returns>Transaction to use</returns>
        DatabaseTransaction ObtainDatabaseTransaction();

        /// <summary>
        /// Add a insert of a process tracking entry to the transaction
        /// </summary>
        /// <param name="dbobject">Db object to insert</param>
        bool CreateProcessTrackingEntries(bwpageprocesstracking dbobject);

        /// <summary>
        /// Get the current database time
        /// </summary>
        /// <returns>Datetime object of the current database time</returns>
        DateTime GetDatabaseDateTime();
    }
}
