/*
 * Moves documents into a target scan queue, either through that queue's custom scan process or by
 * rebuilding their batches in it. ExecuteProcess exports one document set to the queue named in
 * the settings. It then runs the batch's awaiting-commit processor and re-routes document sets
 * waiting at Commit steps of the same scan process. ExportBatch exports the document sets of a
 * whole batch, and both paths are chosen by the queue's CustomScanProcess flag. Configure sets the
 * target status and whether system documents are deleted; both export paths read these fields, so
 * it must be called before exporting for them to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    /// Exports the passed in <see cref="BatchDocumentSet"/> to a scan queue in a new batch.
    /// </summary>
    public class ExportToScanQueueProcessor : ScanProcessorBase
    {
        /// <summary>
        /// Document type group that marks system documents. These are kept out of the moved set and
        /// handled separately.
        /// </summary>
        private const long SystemDocumentTypeGroupID = 1;
        /// <summary>
        /// Status value treated as no selection when deciding whether to force the new batch's
        /// status.
        /// </summary>
        private const long ErrorStatusID = -1;

        /// <summary>
        /// Set only by Configure. With the default of false, system documents are kept instead of
        /// deleted.
        /// </summary>
        private bool _deleteSystemDocuments;
        /// <summary>
        /// Target for both paths: a BatchDocumentStep ID in the custom path and a BatchStatus value
        /// in the scan queue path.
        /// </summary>
        private long _statusID;

        public ExportToScanQueueProcessor(BasicProcessorSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// Exports the the given document set to a scan queue.
        /// </summary>
        /// <param name="session">The session for the processor execution</param>
        /// <param name="documentSet">The document set to process.</param>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            // A queue ID that matches no queue makes the call a no-op.
            var queue = ScanQueue.FromID(session.DataSourceName, Settings.ScanQueueID);

            if (queue != null)
            {
                var docs = documentSet.GetDocuments(session);
                var docsSet = EnumerableUtils.ToReadOnlyCollection(docs);
                var batch = BatchScan.FromID(session, docs.AssociatedBatchID);
                Guard.VerifyArgumentNotNull(batch, nameof(batch));

                if (queue.CustomScanProcess)
                {
                    exportSetToCustomQueue(session, queue, docsSet, batch);
                }
                else
                {
                    exportSetToScanQueue(session, queue, docsSet, batch);
                }

                BatchScan.CheckAndExecuteAwaitingCommitProcessor(session, batch);

                // First throws on an empty set, so at least one document is assumed here. The scan
                // process to refresh is taken from the first document only.
                var scanProcessId = docsSet.First().ScanProcessID;
                refreshAffectedWaitingQueues(session, scanProcessId);
            }
        }

        public override void ValidateCurrentSettings()
        {
            // Zero means no export queue has been chosen.
            if (Settings.ScanQueueID == 0)
            {
                throw new System.InvalidOperationException("Export scan queue has not been configured");
            }
        }

        /// <summary>
        /// Gathers the documents of the batch's document sets into one list. A null queue or an
        /// empty list exports nothing.
        /// </summary>
        public void ExportBatch(Session session, BatchScan batch, ScanQueue scanQueue)
        {
            if (scanQueue == null)
            {
                return;
            }

            var batchDocumentSets = BatchDocumentSet
                .GetBatchDocSetsByBatchId(session, batch.ID, false)
                .SelectMany(set => set.GetDocuments(session))
                .ToList();

            if (scanQueue.CustomScanProcess && batchDocumentSets.Count > 0)
            {
                exportSetToCustomQueue(session, scanQueue, batchDocumentSets, batch);
                return;
            }

            if (batchDocumentSets.Count > 0)
            {
                exportSetToScanQueue(session, scanQueue, batchDocumentSets, batch);
            }
        }

        public void Configure(long statusID, bool deleteSystemDocuments)
        {
            _statusID = statusID;
            _deleteSystemDocuments = deleteSystemDocuments;
        }

        private void exportSetToCustomQueue(
            Session session,
            ScanQueue scanQueue,
            IReadOnlyCollection<BatchDocument> documents,
            BatchScan batch)
        {
            var docIDs = new List<long>();

            // When the batch is already in the target queue, no IDs are collected, so the import
            // below is called with an empty list.
            if (batch.ScanQueue.ID != scanQueue.ID)
            {
                if (_deleteSystemDocuments)
                {
                    // If all of the docs in the batch are in the current set then we need
                    // to delete the system docs.
                    long nonSystemDocCount = 0;
                    var docs = new List<Document>();
                    foreach (Document doc in batch.Documents)
                    {
                        if (doc.DocumentTypeGroupID == SystemDocumentTypeGroupID)
                        {
                            docs.Add(doc);
                        }
                        else
                        {
                            nonSystemDocCount++;
                        }
                    }

                    // The set covers the whole batch only when its size equals the batch's count
                    // of non-system documents. For example, a batch of 3 ordinary and 2 system
                    // documents with a 3-document set deletes those 2.
                    if (documents.Count == nonSystemDocCount)
                    {
                        EnumerableUtils.SafeForEach(docs, doc => doc.Delete());
                    }
                }

                docIDs.AddRange(documents.Select(doc => doc.DocumentID));
            }

            var targetStep = BatchDocumentStep.FromID(session, _statusID, true);
            // When the target step exists and does not route to workflow, each imported set is
            // moved to it directly. Otherwise the documents go through the import-and-transition
            // call instead.
            if (targetStep != null && targetStep.Action != BatchDocumentAction.RouteToWorkflow)
            {
                EnumerableUtils.SafeForEach(
                    DocumentRouter.ImportToActiveScanProcess(
                        session,
                        docIDs,
                        scanQueue.ID,
                        ImportSettings.None),
                    docSet => DocumentRouter.MoveDocumentSetToTarget(session, docSet, targetStep, 0));
            }
            else
            {
                DocumentRouter.TryImportAndTransitionToActiveScanProcess(
                    session,
                    docIDs,
                    scanQueue.ID,
                    ImportSettings.None,
                    true);
            }
        }

        private void exportSetToScanQueue(
            Session session,
            ScanQueue scanQueue,
            IReadOnlyCollection<BatchDocument> documents,
            BatchScan currentBatch)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(scanQueue, nameof(scanQueue));
            Guard.VerifyArgumentNotNull(documents, nameof(documents));
            Guard.VerifyArgumentNotNull(currentBatch, nameof(currentBatch));

            // Store document by its current batch ID
            var docMap = new DocumentsByBatchIdDictionary();

            // We don't move docs if they are already in the destination scan quere
            if (currentBatch?.ScanQueue?.ID != scanQueue.ID)
            {
                foreach (var batchDoc in documents)
                {
                    Document doc;
                    // Query security checks are overridden so that every document in the set can
                    // be loaded; documents that still come back null are skipped.
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDoc.DocumentID);
                    }

                    if (doc != null && doc.DocumentTypeGroupID != SystemDocumentTypeGroupID)
                    {
                        // Groups documents by the batch they currently sit in, so that one new
                        // batch is made for each source batch.
                        docMap.AddOrUpdate(doc.BatchID, doc);
                    }
                }

                foreach (var batchId in docMap.Keys)
                {
                    var oldBatch = BatchScan.FromID(session, batchId);

                    // The new batch keeps the old batch's name and start date, and links back to
                    // it through PreviousBatchID.
                    var batchProperties = new CreateBatchFromExistingProperties
                    {
                        TargetQueue = scanQueue,
                        Name = oldBatch.Name,
                        StartDate = oldBatch.StartDate,
                        PreviousBatchID = oldBatch.ID
                    };

                    var newBatch = BatchScan.CreateBatchFromExisting(session, batchProperties, docMap[batchId].ToList());

                    if (newBatch != null)
                    {
                        newBatch.AutoName();

                        // Add the Document with its current status, preserving it's ScanProcessID and Status (BatchDocumentStep.Position)
                        foreach (var doc in docMap[batchId])
                        {
                            // Adding with doc.Status keeps each document's scan process and step
                            // position.
                            newBatch.AddDocument(doc, doc.Status);
                        }

                        // Move all system documents if they exist with the same document IDs
                        var systemDocs = oldBatch.GetDocuments().ToList();
                        // Checks what is left in the old batch after the move. All is also true
                        // for an empty batch. System documents are deleted or moved only when
                        // nothing but system documents remain, so a batch that still holds
                        // ordinary documents keeps its system documents.
                        if (systemDocs.All(doc => doc.DocumentTypeGroupID == SystemDocumentTypeGroupID))
                        {
                            if (_deleteSystemDocuments)
                            {
                                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DeleteDocuments))
                                {
                                    EnumerableUtils.SafeForEach(systemDocs, doc => doc.Delete());
                                }
                            }
                            else
                            {
                                EnumerableUtils.SafeForEach(systemDocs, doc => newBatch.AddDocument(doc, doc.Status));
                            }
                        }

                        // Removes the old batch only if the move left it empty.
                        oldBatch.PurgeIfEmpty(false);

                        // Move to the specified status if a valid selection is provided.
                        // If no status is selected then default to Ready.
                        if (Enum.IsDefined(typeof(BatchStatus), _statusID) && _statusID != ErrorStatusID)
                        {
                            newBatch.Close(false, true);
                            ScanProcessManager.ForceBatchToStatus(session, newBatch, (BatchStatus)_statusID);
                        }
                        else
                        {
                            newBatch.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-routes every document set at a Commit step whose ScanProcessXScanQueueID equals the
        /// given scan process ID, searching all scan queues, so that sets held there are routed
        /// again after the export.
        /// </summary>
        private void refreshAffectedWaitingQueues(Session session, long scanProcessID)
        {
            var dataAccess = StatusStepDataAccessRegistry.Instance.GetService().Create(session);
            var allQueues = ScanQueue.GetScanQueues(session);
            var waitingSteps = dataAccess.GetStatusStepsByAction(BatchDocumentAction.Commit);
            if (waitingSteps != null && waitingSteps.Count > 0)
            {
                foreach (var s in waitingSteps.Where(s => s.ScanProcessXScanQueueID == scanProcessID))
                {
                    var sets = BatchDocumentSet.GetBatchDocSetsByStatusStepID(session, s.ID, allQueues, false);
                    foreach (var set in sets)
                    {
                        DocumentRouter.RouteDocumentSet(session, set, false, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps a batch's document query in a using block, so the query is disposed when enumeration
    /// ends or is abandoned. Nothing is queried until the result is enumerated.
    /// </summary>
    static class BatchExtensions
    {
        public static IEnumerable<Document> GetDocuments(this IBatch batch)
        {
            using (var documentQuery = batch.Documents)
            {
                foreach (var doc in documentQuery)
                {
                    yield return doc;
                }
            }
        }
    }
}
