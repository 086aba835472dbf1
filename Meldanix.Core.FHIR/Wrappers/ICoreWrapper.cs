/*
 * Wraps core document operations used by FHIR handling: reading a document's content stream by
 * document, revision and file type; storing a stream with keywords; purging a list of document IDs
 * for a resourceId; and writing FHIR audit entries for read, create, update and delete. Read
 * logging accepts either a document ID or a Document.
 */
using System.IO;
using System.Collections.Generic;
using static Meldanix.Core.Audit.LogTransactionItem;


namespace Meldanix.Core.FHIR.Wrappers
{
    public interface ICoreWrapper
    {
        Stream GetStreamForDocument(long documentID, long revisionID, long fileTypeID);

        /// <summary>
        /// Returns a transaction scope rather than a finished document, so the caller reaches the
        /// new document through its Document property and must call Commit before disposing.
        /// </summary>
        IDocumentTransactionScope StoreDocument(Stream stream, string documentType, string mimeType, IEnumerable<IKeywordValueMapping> keywords, bool canApplyClinicalDocLock, bool addToWorkflow);

        bool Purge(IEnumerable<long> list, string resourceId);

        bool LogFHIRRead(ResourceType resourceType, long documentId, string resourceId);
        bool LogFHIRRead(ResourceType resourceType, Document document, string resourceId);

        bool LogFHIRCreate(ResourceType resourceType, long documentId, string resourceId, FHIRLogItem.FHIROperationStatus operationStatus);

        void LogFHIRDelete(ResourceType resourceType, Document document, string resourceId);

        bool LogFHIRUpdate(ResourceType resourceType, long documentId, string resourceId, FHIRLogItem.FHIROperationStatus operationStatus);
    }
}
