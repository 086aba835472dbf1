/*
 * Tracks processing per page: create entries for a document's page IDs, update page usage, check
 * whether given pages are all processed, read entries per document and delete by document. The
 * factory binds it to a DatabaseContext.
 */
namespace Meldanix.Core.Data;

using System.Collections.Generic;
using Meldanix.Data;
using FenteLor;

public interface IBWPageProcessTrackingDataAccess
{
    void CreateProcessTrackingEntries(long documentId, IReadOnlyCollection<long> pageIds);
    void DeleteProcessTrackingEntriesByDocumentId(long documentId);
    IEnumerable<bwpageprocesstracking> GetTrackingEntriesForDocuments(IEnumerable<long> docIds);
    bool AreAllPagesProcessed(long docId, IEnumerable<long> pageIndices);
    void UpdatePageUsage(long docId, IEnumerable<long> pageIndices);
}

public interface IBWPageProcessTrackingDataAccessFactory
{
    IBWPageProcessTrackingDataAccess Create(DatabaseContext context);
}
