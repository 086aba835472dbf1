/*
 * Keeps batch-document records in step with document events. The handler returned by
 * GetDocumentEventHandler dispatches each event by its type. An update that moves a document out
 * of a batch whose scan queue runs a custom scan process, and into one whose queue does not,
 * removes the document's batch-document record. Delete and purge remove any such record, and
 * undelete passes the document to DocumentRouter.ImportSpecificOrphanedCustomDocument.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Core.Routing
{
    /// <summary>
    /// Document listener used to plug into document events to do desired work
    /// </summary>
    public class DocumentListener : IDocumentListener
    {
        /// <inheritdoc/>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            // Every caller gets a delegate to the same static method, so no listener instance
            // state is involved in handling events.
            return DocumentEventHandler;
        }

        /// <summary>
        ///     Generic event handler for document events
        /// </summary>
        /// <param name="session">session raising the event</param>
        /// <param name="document">the affected document</param>
        /// <param name="eventType">the action that is causing the event</param>
        /// <param name="flags">flags describing what changed</param>
        /// <param name="properties">additional properties of the event</param>
        public static void DocumentEventHandler(Session session, Document document,
            EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags,
            EventManager.DocumentEventProperties properties)
        {
            // Event types without a case here are ignored.
            switch (eventType)
            {
                case EventManager.DocumentEventType.UpdateDocument:
                    onDocumentUpdate(session, document, flags, properties);
                    break;

                case EventManager.DocumentEventType.DeleteDocument:
                // Delete and purge are handled the same way: both drop the document's
                // batch-document record if one exists.
                case EventManager.DocumentEventType.PurgeDocument:
                    deleteAffectedBatchDoc(session, document, flags);
                    break;
                case EventManager.DocumentEventType.UndeleteDocument:
                    DocumentRouter.ImportSpecificOrphanedCustomDocument(session, document);
                    break;
            }
        }

        private static void onDocumentUpdate(Session session, Document document, EventManager.DocumentEventFlags flags,
            EventManager.DocumentEventProperties properties)
        {
            // Only updates flagged as a batch change are handled; any other update does nothing.
            if (flags.HasFlag(EventManager.DocumentEventFlags.ChangedBatch))
            {
                var newBatch = BatchScan.FromID(session, document.BatchID);
                // The record is kept when the destination batch is missing or itself uses a custom
                // scan process.
                if (newBatch != null && !newBatch.ScanQueue.CustomScanProcess)
                {
                    // A missing previous batch ID becomes 0 and is looked up in both tables like
                    // any other ID.
                    var previousBatchID = properties.PreviousBatchID ?? 0;
                    var prevBatch   = BatchScan.FromID(session, previousBatchID);
                    if (prevBatch == null)
                    {
                        // When the live batch table has no match, the committed-batch table is
                        // checked, so moves out of an already committed custom batch are also
                        // caught.
                        var committedBatch = CommittedBatchScan.FromID(session, previousBatchID);
                        if (committedBatch?.ScanQueue?.CustomScanProcess == true)
                        {
                            var batchDocDataAccess = new BatchDocumentDataAccess(session);
                            batchDocDataAccess.RemoveBatchDocumentByID(document.ID);
                        }
                    }
                    else
                    {
                        if (prevBatch.ScanQueue?.CustomScanProcess == true)
                        {
                            var batchDocDataAccess = new BatchDocumentDataAccess(session);
                            batchDocDataAccess.RemoveBatchDocumentByID(document.ID);
                        }
                    }

                }
            }
            
        }

        private static void deleteAffectedBatchDoc(Session session, Document document, EventManager.DocumentEventFlags flags)
        {
            // The record is looked up by the same document ID that RemoveBatchDocumentByID is
            // given, so removal is attempted only when a record exists.
            var affectedBatchDoc = BatchDocument.FromID(session, document.ID);
            if (affectedBatchDoc != null)
            {
                var batchDocDataAccess = new BatchDocumentDataAccess(session);
                batchDocDataAccess.RemoveBatchDocumentByID(document.ID);
            }
        }
    }
}
