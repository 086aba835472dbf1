/*
 * Declares access to document log entries: reading entries for a document, reading one transition
 * log entry by ID, and inserting or updating a batchdoclog.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ITransitionLogContext
    {
        IEnumerable<batchdoclog> GetDocumentLogEntriesByDocument(long documentID);

        transitionlog GetTransitionLogEntryByID(long documentLogID);

        long UpdateBatchDocLog(batchdoclog bdl);

        bool InsertBatchDocLog(batchdoclog bdl);
    }
}
