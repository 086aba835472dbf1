using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Routing.Strategies;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Static entry points that bring documents into a scan queue's active process, move document
    /// sets between steps and fuse leftover documents back into one set per batch and step.
    /// </summary>
    public class DocumentRouter
    {
        /// <summary>
        /// Documents in this type group skip the normal import and routing; they only travel with a
        /// batch when nothing else is left behind in it.
        /// </summary>
        private const long FormDocumentGroupID = 1;
        /// <summary>
        /// Action-setting values that, on an ElectronicImport or Import step, stop the step from
        /// completing automatically when a set lands on it.
        /// </summary>
        private const long ElectronicImportAssignScanSetting = 32;
        private const long ImportAssignScanSetting = 1;

        /// <summary>
        /// Attempts to import a batch's documents into the latest active scan process for its associated <see cref="ScanQueue"/>.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batchID"></param>
        /// <param name="importType"></param>
        /// <returns>True on success of import and document set transition, false on failure.</returns>
        public static bool TryImportAndTransitionToActiveScanProcess(Session session, long batchID, ImportSettings importType)
        {
            BatchScan batch = BatchScan.FromID(session, batchID);

            // A batch with no queue, or with a queue ID of 0 or below, is treated as a failure.
            if (batch != null && batch.ScanQueue != null && batch.ScanQueue.ID > 0)
            {
                if (batch.ScanQueue.CustomScanProcess)
                {
                    if (TryImportToActiveScanProcess(session, batch, batch.ScanQueue.ID, importType, out var importedSets))
                    {
                        try
                        {
                            foreach (BatchDocumentSet set in importedSets)
                            {
                                RouteDocumentSet(session, set);
                            }

                            return true;
                        }
                        catch (Exception e)
                        {
                            ErrorViewerWriter.Write(e);
                            return false;
                        }
                    }
                }
                else
                {
                    // Queues without a custom process have nothing to route, so the batch is just
                    // closed and the call counts as a success.
                    batch.Close();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Attempts to import a given batch's documents into a given active scan process on its associated <see cref="ScanQueue"/>.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batch"></param>
        /// <param name="scanQueueID">The ID of the <see cref="ScanQueue"/> to which the process belongs.</param>
        /// <param name="importType"></param>
        /// <returns>True on success of import and document set transition, false on failure.</returns>
        public static bool TryImportAndTransitionToActiveScanProcess(Session session, BatchScan batch, long scanQueueID, ImportSettings importType)
        {
            if (TryImportToActiveScanProcess(session, batch, scanQueueID, importType, out var importedSets))
            {
                try
                {
                    foreach (BatchDocumentSet set in importedSets)
                    {
                        RouteDocumentSet(session, set);
                    }

                    return true;
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Attempts to import the given document IDs into a given active scan process on its associated <see cref="ScanQueue"/>.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentIDs"></param>
        /// <param name="scanQueueID">The ID of the <see cref="ScanQueue"/> to which the process belongs.</param>
        /// <param name="importType"></param>
        /// <param name="reconcileLost">
        /// Set whether Routing should check if Documents have left the workflow through other means
        /// before determining what Conveyor they go onto. This check should be performed after physical indexing.
        /// False for all other cases.
        /// </param>
        /// <returns>True on success of import and document set transition, false on failure.</returns>
        public static bool TryImportAndTransitionToActiveScanProcess(Session session, IEnumerable<long> documentIDs, long scanQueueID, ImportSettings importType, bool reconcileLost = true)
        {
            List<BatchDocumentSet> importedSets = null;

            // Routing passes reconcileLost on so callers can skip the check outside physical
            // indexing.
            if (TryImportToActiveScanProcess(session, documentIDs, scanQueueID, importType, out importedSets))
            {
                try
                {
                    foreach (BatchDocumentSet set in importedSets)
                    {
                        RouteDocumentSet(session, set, false, reconcileLost);
                    }

                    return true;
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Imports a batch to an active scan process.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batch"></param>
        /// <param name="scanProcess"></param>
        /// <param name="importType"></param>
        /// <param name="importedSets">A collection of <see cref="BatchDocumentSet"/>s that need to be routed to their appropriate <see cref="Conveyor"/>s.</param>
        /// <returns>True on success of import, false on failure.</returns>
        public static bool TryImportToScanProcess(Session session, BatchScan batch, ScanQueueProcess scanProcess, ImportSettings importType, out List<BatchDocumentSet> importedSets)
        {
            try
            {
                importedSets = ImportToScanProcess(session, batch, scanProcess, importType);
                return true;
            }
            catch (Exception e)
            {
                importedSets = null;
                ErrorViewerWriter.Write(e);
                return false;
            }
        }

        /// <summary>
        /// Routes the document set with the given ID.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentSetID"></param>
        /// <param name="isManualTransition"></param>
        /// <param name="reconcile">
        /// Set whether Routing should check if Documents have left the workflow through other means
        /// before determining what Conveyor they go onto. This check should be performed after physical indexing.
        /// False for all other cases.
        /// </param>
        public static void RouteDocumentSet(
            Session session, long documentSetID, bool isManualTransition = false, bool reconcile = true)
        {
            BatchDocumentSet set = BatchDocumentSet.FromID(session, documentSetID);

            if (set != null)
            {
                RouteDocumentSet(session, set, isManualTransition, reconcile);
            }
        }

        /// <summary>
        /// Routes a document set
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sourceSet"></param>
        /// <param name="isManualTransition"></param>
        /// <param name="reconcile">
        /// Set whether Routing should check if Documents have left the workflow through other means
        /// before determining what Conveyor they go onto. This check should be performed after physical indexing.
        /// False for all other cases.
        /// </param>
        public static void RouteDocumentSet(Session session, BatchDocumentSet sourceSet, bool isManualTransition = false, bool reconcile = true)
        {
            // A set without a current step cannot be routed and is left as it is.
            if (sourceSet.StatusStep != null)
            {
                // Reconciling first drops documents that left the workflow some other way, so the
                // routes below are worked out only for what is still in the set.
                if (reconcile)
                {
                    ScanProcessManager.ReconcileLostAndDeletedDocuments(
                            session,
                            sourceSet.StatusStep.ScanProcessXScanQueueID,
                            sourceSet.BatchID,
                            sourceSet);
                }

                // Checks are made to prevent new DocumentSets from being created when ReconcileLostAndDeletedDocuments previously removed the set's documents from the batch,
                // which would cause the document set to be eliminated upon save. The set is removed from the batch earlier in the previous method.
                // Moving a document set from the invalid documents step will also cause documents to be 'fused' back together.
                RoutingResult results = sourceSet.StatusStep.GetRoutingStrategy(session).DetermineRoutes(session, sourceSet, sourceSet.StatusStep, isManualTransition);

                // Groups whose target step no longer exists are skipped and their documents stay
                // where they were.
                foreach (RoutingGroup group in results.RoutingGroups)
                {
                    BatchDocumentStep targetStep = BatchDocumentStep.FromID(session, group.TargetEvaluator.TargetNodeID, true);

                    if (targetStep != null)
                    {
                        MoveDocumentSetToTarget(session, group.DocumentSet, targetStep, group.TargetEvaluator.ID);
                    }
                }

                // Unrouted documents stay at the source step and are merged into a single set
                // there.
                if (results.UnroutedDocuments.Any())
                {
                    // There are documents that did not pass the conditions of the previous step, so fuse these documents together into a single document set.
                    FuseBatchDocuments(session, sourceSet.BatchID, sourceSet.StatusStep.ID, sourceSet.ScanQueueID);
                }
            }
        }

        /// <summary>
        /// Moves the document set to the current target step
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentSet">The document set to be moved to the target step</param>
        /// <param name="targetStep">The step the document set is moving to</param>
        public static void MoveDocumentSetToTarget(Session session, BatchDocumentSet documentSet,
            BatchDocumentStep targetStep, long evaluatorID = 0)
	    {
            MoveDocumentSetToTarget(session, documentSet, targetStep, null, evaluatorID);
        }

        /// <summary>
        /// Moves the document set to the current target step
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentSet">The document set to be moved to the target step</param>
        /// <param name="targetStep">The step the document set is moving to</param>
        /// <param name="batch">The batch that the given document set belongs to.
        /// If one is not provided it will be pulled from the document set. Pass one if this method is being called
        /// recursively and you have already retrieved the batch.
        /// </param>
        public static void MoveDocumentSetToTarget(Session session, BatchDocumentSet documentSet,
            BatchDocumentStep targetStep, BatchScan batch, long evaluatorID = 0)
        {
            // Read before moving, because moving changes the set's step.
            long currentStepID = documentSet.StatusStep.ID;

            LockableItem locker = null;

            try
            {
                // When the lock cannot be taken the move is silently skipped; the finally still
                // runs the unlock.
                if (documentSet.TryLock(session, out locker))
                {
                    moveDocumentSetToTarget(session, documentSet, documentSet.StatusStep,
                        targetStep, batch, evaluatorID);

                    // Attempt to fuse batch documents together at the specified step.
                    FuseBatchDocuments(session, documentSet.BatchID, targetStep.ID, documentSet.ScanQueueID);
                }
            }
            finally
            {
                documentSet.TryUnlock(session);
            }
            
        }

        /// <summary>
        /// Imports a set of documents to an active scan process.  This will create BatchDocuments for each
        /// document that isn't already in a Batch and set their status to 'In Progress', transition them to
        /// the 'New' step, and create a <see cref="BatchDocumentSet"/> for grouped routing.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentIDs"></param>
        /// <param name="scanQueueID">The ID of the <see cref="ScanQueue"/> to which the process belongs.</param>
        /// <param name="importType">
        /// The type of <see cref="ConveyorOption"/> at the new step of imported <see cref="BatchDocumentSet"/>s that
        /// determines how the routing in that step should be processed.
        /// </param>
        /// <returns>The imported <see cref="BatchDocumentSet"/>s which need to be routed to their appropriate <see cref="Conveyor"/>.</returns>
        public static List<BatchDocumentSet> ImportToActiveScanProcess(
            Session session,
            IEnumerable<long> documentIDs,
            long scanQueueID,
            ImportSettings importType)
        {
            // Throws when the queue has no active process, so the Try wrappers turn that into a
            // false result.
            Guard.VerifyArgumentGreaterThanZero(scanQueueID, nameof(scanQueueID));

            ScanQueueProcess scanProcess = ScanQueueProcess.GetActiveFromScanQueueID(session, scanQueueID);

            if (scanProcess == null)
            {
                throw new InvalidConfigurationException("No active scan process found");
            }

            return ImportToScanProcess(session, documentIDs, scanProcess, importType);
        }

        internal static void ImportBatch(Session session, long batchID, ImportSettings importType)
        {
            if (batchID > 0)
            {
                BatchScan batch = BatchScan.FromID(session, batchID);

                if (batch != null)
                {
                    if (batch.ScanQueue.CustomScanProcess)
                    {
                        ImportToActiveScanProcess(session, batch, batch.ScanQueue.ID, importType);
                    }
                    else
                    {
                        batch.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Imports a batch's documents to an active scan process.  This will create BatchDocuments for each
        /// document that isn't already in a Batch and set their status to 'In Progress', transition them to
        /// the 'New' step, and create <see cref="BatchDocumentSet"/>s for grouped routing.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batch">The given batch</param>
        /// <param name="scanQueueID">The ID of the <see cref="ScanQueue"/> to which the process belongs.</param>
        /// <param name="importType">
        /// The type of <see cref="ConveyorOption"/> at the new step of imported <see cref="BatchDocumentSet"/>s that
        /// determines how the routing in that step should be processed.
        /// </param>
        /// <returns>The imported <see cref="BatchDocumentSet"/>s which need to be routed to their appropriate <see cref="Conveyor"/>.</returns>
        internal static List<BatchDocumentSet> ImportToActiveScanProcess(Session session, BatchScan batch,
            long scanQueueID, ImportSettings importType)
        {
            Guard.VerifyArgumentGreaterThanZero(scanQueueID, nameof(scanQueueID));

            ScanQueueProcess scanProcess = ScanQueueProcess.GetActiveFromScanQueueID(session, scanQueueID);

            if (scanProcess == null)
            {
                throw new InvalidConfigurationException("No active scan process found");
            }

            return ImportToScanProcess(session, batch, scanProcess, importType);
        }

        internal static bool TryImportToActiveScanProcess(Session session, IEnumerable<long> documentIDs, long scanQueueID, ImportSettings importType, out List<BatchDocumentSet> importedSets)
        {
            try
            {
                importedSets = ImportToActiveScanProcess(session, documentIDs, scanQueueID, importType);
                return true;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                importedSets = null;
                return false;
            }
        }

        /// <summary>
        /// Attempts to import a batch's documents into the latest active scan process for its associated <see cref="ScanQueue"/>.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batch"></param>
        /// <param name="importType"></param>
        /// <returns>True on success of import, false on failure.</returns>
        internal static bool TryImportToActiveScanProcess(Session session, BatchScan batch, long scanQueueID, ImportSettings importType, out List<BatchDocumentSet> importedSets)
        {
            try
            {
                importedSets = ImportToActiveScanProcess(session, batch, scanQueueID, importType);
                return true;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                importedSets = null;
                return false;
            }
        }

        internal static BatchDocumentSet ImportToScanProcess(Session session, long documentID, ScanQueueProcess scanProcess, ImportSettings importType)
        {
            // Takes the first set, so it throws when nothing was imported, for example a form
            // document or a locked set.
            return ImportToScanProcess(session, new[] { documentID }, scanProcess, importType).First();
        }

        /// <summary>
        /// Imports documents by ID into the given process. Form-group documents and missing IDs are
        /// dropped. Documents are grouped by their batch ID. Documents whose batch or document set
        /// is locked are skipped. Documents already tracked in an unlocked set are collected per
        /// batch and handled in a second pass. The rest go into a new batch that keeps the old
        /// batch's name where there is one. The result has one new document set per batch at the
        /// process's import step.
        /// </summary>
        internal static List<BatchDocumentSet> ImportToScanProcess(Session session, IEnumerable<long> documentIDs, ScanQueueProcess scanProcess, ImportSettings importType)
        {
            BatchDocumentsByBatchIdDictionary batchDocs = new BatchDocumentsByBatchIdDictionary();
            DocumentsByBatchIdDictionary sortedDocs = new DocumentsByBatchIdDictionary();
            Dictionary<long, List<Document>> batchesWithDocs = new Dictionary<long, List<Document>>();
            HashSet<BatchScan> batchesToClose = new HashSet<BatchScan>();

            // Any documents in a locked document set should not be imported
            List<long> lockedDocSetIDs = new List<long>();

            // retrieve the document objects, and then sort them by batch ID
            Document doc;
            foreach(long documentID in documentIDs)
            {
                // Query security is lifted only for loading the document, so routing can see
                // documents the session user could not.
                using(session.Security.OverrideDocumentQuerySecurityChecks())
                    doc = Document.FromID(session, documentID);

                if (doc != null)
                {
                    if (doc.DocumentTypeGroupID != FormDocumentGroupID)
                    {
                        // this call adds it to a list or creates a new one in the dictionary at the batch ID key
                        sortedDocs.AddOrUpdate(doc.BatchID, doc);
                    }
                }
            }

            // each batch collects the documents connecting with it, which can now be done because we have them all
            foreach (long batchID in sortedDocs.Keys)
            {
                BatchScan batch = BatchScan.FromID(session, batchID);
                BatchProcess bp = null;
                CommittedBatchScan committedScan = null;
                List<Document> transferredDocs = new List<Document>();
                if (batch != null)
                {
                    LockableItem lockableItem;
                    // Only a lock whose status is not open blocks the import; an open lock record
                    // is treated as unlocked.
                    if (batch.IsLocked(LockType.CheckEditWorkBench, out lockableItem) && lockableItem != null && lockableItem.LockStatus != LockStatus._Open)
                    {
                        // this batch is locked for editing so don't import the orphaned documents
                        ErrorViewerWriter.WriteMessage($"Cannot import documents belonging to batch #{batch.ID} into scan process #{scanProcess.ID} because the batch is locked.");
                        continue;
                    }
                }
                else
                {
                    // not a batch, check if it is a batch process
                    bp = BatchProcess.FromID(session, batchID);

                    if (bp == null)
                    {
                        // it's not a batch process, one more option is that the batch is a committed batch scan
                        committedScan = CommittedBatchScan.FromID(session, batchID);
                    }

                    // there is no batch
                    if (committedScan == null && bp == null)
                    {
                        // something went wrong, this shouldn't happen
                        ErrorViewerWriter.WriteMessage($"Could not find a batch associated with the document");
                    }
                }

                // The shared doc variable is reassigned here, so after this loop it holds the last
                // document of this batch, not the last one loaded.
                foreach (Document docForLock in sortedDocs[batchID])
                {
                    doc = docForLock;

                    // if the doc has a batch ID, see if its in the current import batch
                    if (batchID > 0)
                    {
                        // Documents in error are marked as transferred only so they drop out of
                        // the rebatching below; they are not imported.
                        if (doc.Status == DocumentStatus.DocumentError)
                        {
                            transferredDocs.Add(docForLock);
                            continue;
                        }
                        else if (bp != null || committedScan != null)
                        {
                            // Detaching from the non-scan batch lets the document be added to the
                            // new batch created for it.
                            doc.BatchID = 0;
                        }
                        else
                        {
                            BatchDocument showsOnBatch = BatchDocument.FromID(session, doc.ID);
                            if (showsOnBatch == null)
                            {
                                // This should only happen with documents imported through Document Retrieval (ISA),
                                // which creates the batch and document, but doesn't go through the normal scanning pipeline.
                                if (batch.ScanQueue.ID == scanProcess.ScanQueueID)
                                {
                                    batch.SetStatus(BatchStatus.InProgress);
                                    showsOnBatch = new BatchDocument(doc.ID, scanProcess.ID);
                                    showsOnBatch.Save(session);
                                    batchDocs.AddOrUpdate(batch.ID, showsOnBatch);
                                    transferredDocs.Add(docForLock);
                                }
                            }
                            else
                            {
                                // this document belongs in the the batch's doc set routing umbrella
                                // with the other documents in the set...but we first have to make sure the set isn't locked
                                if (!lockedDocSetIDs.Contains(showsOnBatch.DocumentSetID))
                                {
                                    BatchDocumentSet set = BatchDocumentSet.FromID(session, showsOnBatch.DocumentSetID);
                                    LockableItem setLockable;
                                    if (set != null && set.IsLocked(session, out setLockable) && setLockable.LockStatus != LockStatus._Open)
                                    {
                                        // the doc set is locked, so do not import the document
                                        lockedDocSetIDs.Add(set.DocumentSetID);
                                        transferredDocs.Add(docForLock);
                                        ErrorViewerWriter.WriteMessage($"Cannot import documents belonging to document set #{set.DocumentSetID} into scan process #{scanProcess.ID} since the set is locked.");
                                        continue;
                                    }
                                    else
                                    {
                                        //set is not locked

                                        if (batchesWithDocs.TryGetValue(batch.ID, out List<Document> docsInBatch))
                                        {
                                            // we have already established that we are transferring a document that was in a document set, so add them to the list for later processing
                                            docsInBatch.Add(doc);
                                        }
                                        else
                                        {
                                            // creates the batch and document list entry that will be used for transfers, since it had at least one of the orphans in it
                                            batchesToClose.Add(batch);
                                            batchesWithDocs.Add(batch.ID, new List<Document>(){doc});
                                        }

                                        transferredDocs.Add(docForLock);
                                    }
                                }
                                else
                                {
                                    // the doc set is already known to be locked, so do not import the document
                                    transferredDocs.Add(docForLock);
                                }
                            }
                        }
                    }
                }

                // remove all the docs that are going to a new batch, so we don't attempt to import twice
                foreach (Document transferredDoc in transferredDocs) sortedDocs[batchID].Remove(transferredDoc);

                // if any of the documents have stayed behind, then they need a new batch
                if (sortedDocs[batchID].Count > 0)
                {
                    BatchScan newBatch = null;
                    BatchDetails batchDetails = null;
                    if (bp != null)
                    {
                        batchDetails = new BatchDetails(bp.Name, bp.StartDate, bp.ID, bp.Documents.ToList<Document>());
                    }
                    else if (committedScan != null)
                    {
                        batchDetails = new BatchDetails(committedScan.Name, committedScan.StartDate, committedScan.ID, committedScan.Documents.ToList<Document>());
                    }
                    else if (batch != null && batch.ScanQueue.ID != scanProcess.ScanQueueID) // prevent the scan process from trying to import orphans into its own queue
                    {
                        // if we get a batch full of pages due to scanning, we preserve the name of the batch
                        batchDetails = new BatchDetails(batch.Name, batch.StartDate, batch.ID, batch.Documents.ToList<Document>());
                    }

                    if (batchDetails != null)
                    {
                        // transfer the orphaned docs over to a new batch
                        newBatch = transferDocumentsToNewBatch(session, scanProcess, batchDocs, sortedDocs[batchID], batchDetails);
                    }
                    else
                    {
                        // we don't have names, dead batch, or other batch to settle for
                        newBatch = addDocumentsToNewBatch(session, scanProcess, batchDocs, sortedDocs[batchID]);
                    }

                    // Try to close and purge the Batch if it has no docs
                    if (batch != null && !batch.PurgeIfEmpty())
                    {
                        BatchScan.CheckAndExecuteAwaitingCommitProcessor(session, batch);
                    }

	                // New batches are created locked; counts are saved before the lock is released
	                // so no one sees stale totals.
	                if (newBatch != null)
	                {
                        newBatch.UpdateUnindexedAndTotalDocumentCount();
                        newBatch.Save();
		                newBatch.Unlock(LockType.CheckEditWorkBench);
	                }
                }
            }

            foreach (long batchID in batchesWithDocs.Keys)
            {
                // Every key here was added together with its batch in batchesToClose, so this
                // lookup is expected to find a match.
                BatchScan batchToReuse = batchesToClose.FirstOrDefault(x => x.ID == batchID);
                List<Document> docs = batchesWithDocs[batchToReuse.ID];

                long documentCount;
                long unindexedCount;
                batchToReuse.GetDocumentCounts(out documentCount, out unindexedCount);

                // if the batch is already in the queue that needs the import, don't bother transferring it
                if (batchToReuse.ScanQueue.ID == scanProcess.ScanQueueID && documentCount == docs.Count)
                {
                    // we've already established that the batch has no other docs
                    foreach (Document reusableDoc in docs)
                    {
                        // Form Documents do not get the normal processing, so skip them
                        if (reusableDoc.DocumentTypeGroupID != FormDocumentGroupID)
                        {
                            BatchDocument reusableBatchDoc = new BatchDocument(reusableDoc.ID, scanProcess.ID);
                            reusableBatchDoc.Save(session);
                            batchDocs.AddOrUpdate(batchToReuse.ID, reusableBatchDoc);
                        }
                    }
                }
                else // we have to transfer the doc over to a new batch
                {
                    List<Document> docsToTransfer = docs.Where(d => d.DocumentTypeGroupID != FormDocumentGroupID).ToList();
                    BatchScan batchForTransfer = null;
                    BatchDetails batchDetailsForTransfer = new BatchDetails(batchToReuse.Name, batchToReuse.StartDate, batchToReuse.ID, batchToReuse.Documents.ToList<Document>());
                    batchForTransfer = transferDocumentsToNewBatch(session, scanProcess, batchDocs, docsToTransfer, batchDetailsForTransfer);
                    if (batchForTransfer != null)
                    {
                        batchForTransfer.UpdateUnindexedAndTotalDocumentCount();
                        batchForTransfer.Save();
                        batchForTransfer.Unlock(LockType.CheckEditWorkBench);
                    }
                }

                // Try to close and purge the Batch if it has no docs
                if (batchToReuse != null && !batchToReuse.PurgeIfEmpty())
                {
                    BatchScan.CheckAndExecuteAwaitingCommitProcessor(session, batchToReuse);
                }
            }

            // Document sets are built only after all tracking rows exist, grouped by the batch
            // each row was recorded under.
            return importBatchDocuments(session, batchDocs, scanProcess, importType);
        }

        /// <summary>
        /// Imports a whole batch. A locked batch, or any locked set in it, makes the import skip
        /// with an empty result instead of throwing. A batch in the target queue is imported in
        /// place. Otherwise its non-form documents move to a new batch in the process's queue.
        /// </summary>
        internal static List<BatchDocumentSet> ImportToScanProcess(
            Session session,
            BatchScan batch, 
            ScanQueueProcess scanProcess,
            ImportSettings importType)
        {
            LockableItem lockableItem;
            // Any existing lock blocks the import here, even an open one, unlike the orphan path
            // which ignores open locks.
            if (batch.IsLocked(LockType.CheckEditWorkBench, out lockableItem))
            {
                ErrorViewerWriter.WriteMessage($"Cannot import batch #{batch.ID} into scan process #{scanProcess.ID} because the batch is locked.");
                return new List<BatchDocumentSet>();
            }

            if (BatchScan.DoesBatchContainAnyLockedDocSets(session, batch))
            {
                ErrorViewerWriter.WriteMessage($"Cannot import batch #{batch.ID} into scan process #{scanProcess.ID} because one or more document sets in the batch are locked.");
                return new List<BatchDocumentSet>();
            }

            BatchDocumentsByBatchIdDictionary batchDocs = new BatchDocumentsByBatchIdDictionary();

            if (batch.ScanQueue.ID == scanProcess.ScanQueueID)
            {
                batch.SetStatus(BatchStatus.InProgress, true);
                foreach (Document doc in batch.Documents)
                {
                    // Form Documents do not get the normal processing, so skip them
                    if (doc.DocumentTypeGroupID != FormDocumentGroupID)
                    {
                        BatchDocument bd = new BatchDocument(doc.ID, scanProcess.ID);
                        bd.Save(session);
                        batchDocs.AddOrUpdate(batch.ID, bd);
                    }
                }
            }
            else
            {
                // this prevents attempts to add form documents to the batch and creates the new batch with a name
                List<Document> docs = new List<Document>();
                foreach (Document doc in batch.Documents)
                {
                    // Form Documents do not get the normal processing, so skip them
                    if (doc.DocumentTypeGroupID != FormDocumentGroupID)
                    {
                        docs.Add(doc);
                    }
                }
                // Passing all of the batch's documents, form ones included, lets the transfer
                // bring along form documents when they are all that would remain.
                BatchDetails batchDetails = new BatchDetails(batch.Name, batch.StartDate, batch.ID, batch.Documents.ToList<Document>());
                BatchScan newBatchForProcessing = transferDocumentsToNewBatch(session, scanProcess, batchDocs, docs, batchDetails);

                // Try to close and purge the Batch if it has no docs
                if (!batch.PurgeIfEmpty())
                {
                    BatchScan.CheckAndExecuteAwaitingCommitProcessor(session, batch);
                }

                if (newBatchForProcessing != null)
                {
                    newBatchForProcessing.UpdateUnindexedAndTotalDocumentCount();
                    newBatchForProcessing.Save();
                    newBatchForProcessing.Unlock(LockType.CheckEditWorkBench);
                }
            }

            return importBatchDocuments(session, batchDocs, scanProcess, importType);
        }

        public static void ImportOrphanedCustomDocuments(Session session)
        {
            BatchDocumentDataAccess bddAccess = new BatchDocumentDataAccess(session);
            // Runs each queue on its own so a failure in one queue is logged and does not stop the
            // others. Queues with no active process are skipped.
            var orphansByQueue = bddAccess.GetOrphanedDocumentIDsByQueueID();

            foreach (long queueID in orphansByQueue.Keys)
            {
                try
                {
                    ScanQueueProcess activeProcess = ScanQueueProcess.GetActiveFromScanQueueID(session, queueID);

                    if (activeProcess != null)
                    {
                        // Log before
                        System.Text.StringBuilder docIDsWith = new System.Text.StringBuilder();
                        foreach (long documentID in orphansByQueue[queueID])
                        {
                            // Builds a comma-separated ID list for the trace; the trailing
                            // separator is trimmed when written.
                            docIDsWith.Append(documentID.ToString() + ", ");
                        }
                        Meldanix.Logging.TraceLogWriter.Write(string.Format("Importing Custom Document Orphans: Scan Queue ID - {0}, Document IDs - {1}", queueID, docIDsWith.ToString().TrimEnd(',', ' ')));
                        ImportToScanProcess(session, orphansByQueue[queueID], activeProcess, ImportSettings.DocumentCreation);
                    }
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e);
                }
            }
        }

        /// <summary>
        /// Method for importing a batch's orphaned custom documents to its corresponding scan process.
        /// Returns the imported document sets.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batch"></param>
        /// <returns></returns>
        internal static List<BatchDocumentSet> ImportOrphanedCustomDocumentsByBatch(Session session, BatchScan batch)
        {
            // Returns an empty list when the batch's queue has no active process.
            BatchDocumentDataAccess bddAccess = new BatchDocumentDataAccess(session);
            var orphansByBatch = bddAccess.GetOrphanedDocumentIDsByBatchID(batch.ID);
            List<BatchDocumentSet> docSet = new List<BatchDocumentSet>();
            ScanQueueProcess activeProcess = ScanQueueProcess.GetActiveFromScanQueueID(session, batch.ScanQueue.ID);
            
            if (activeProcess != null)
            {
                docSet = ImportToScanProcess(session, orphansByBatch, activeProcess, ImportSettings.DocumentCreation);
            }

            return docSet;
        }

        /// <summary>
        /// Imports one orphaned document only when it is in no document set, its batch exists and
        /// is not in import error, and the queue has an active process.
        /// </summary>
        public static void ImportSpecificOrphanedCustomDocument(Session session, Document doc)
        {
            BatchScan batch = BatchScan.FromID(session, doc.BatchID);

            if (batch == null)
            {
                return;
            }

            ScanQueueProcess activeProcess = ScanQueueProcess.GetActiveFromScanQueueID(session, batch.ScanQueue.ID);
            BatchDocumentDataAccess bddAccess = new BatchDocumentDataAccess(session);
            
            if (activeProcess != null && batch.Status != BatchStatus.ImportError && !bddAccess.DocumentIsInAnyDocumentSet(doc.ID))
            {
                BatchDocumentSet docSet = ImportToScanProcess(session, doc.ID, activeProcess, ImportSettings.DocumentCreation);

                // routing invalid documents requires a batch to be In Progress, and it also helps the UI show that is batch has changed after import
                batch.Lock(LockType.CheckEditWorkBench);
                batch.SetStatus(BatchStatus.InProgress);
                batch.Unlock(LockType.CheckEditWorkBench);
                // The set stays locked while it is routed, so concurrent imports skip its
                // documents.
                docSet.Lock(session, true);
                try
                {
                    // Only reroute Custom Document Imports. We don't want to reroute every import as it rapidly depletes server performance.
                    if(docSet.StatusStep?.Action == BatchDocumentAction.CustomDocumentImport)
                    {
                        RouteDocumentSet(session, docSet);
                    }
                }
                finally
                {
                    docSet.TryUnlock(session);
                }
            }
        }

        internal static bool TryImportToScanProcess(Session session, IEnumerable<long> documentIDs, ScanQueueProcess scanProcess, ImportSettings importType, out List<BatchDocumentSet> importedSets)
        {
            try
            {
                importedSets = ImportToScanProcess(session, documentIDs, scanProcess, importType);
                return true;
            }
            catch (Exception e)
            {
                importedSets = null;
                ErrorViewerWriter.Write(e);
                return false;
            }
        }

        internal static List<BatchDocumentStep> GetSourceListByAction(Session session, long rootStatusStepID, BatchDocumentAction action)
        {
            List<BatchDocumentStep> sourceList = new List<BatchDocumentStep>();

	        var accessor = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(session);

			foreach(Evaluator e in accessor.GetEvaluatorsByTargetStep(rootStatusStepID))
			{
	            BatchDocumentStep sourceStep = BatchDocumentStep.FromID(session, e.SourceNodeID, true);

	            if (sourceStep != null && sourceStep.Action == action)
	            {
		            sourceList.Add(sourceStep);
	            }
	        }

            return sourceList;
        }
        
        /// <summary>
        /// Moves the set to targetStep, leaving the current step first and entering the target
        /// after. The batch is put back In Progress, because routing needs that status. When the
        /// target is the current step nothing is moved, though the batch status may still change.
        /// Manual steps whose rules pass, and automated import steps, are routed again right away,
        /// so a chain of such steps is walked through recursively in one call.
        /// </summary>
        private static void moveDocumentSetToTarget(Session session, BatchDocumentSet documentSet, BatchDocumentStep currentStep, BatchDocumentStep targetStep, BatchScan batch, long evaluatorID = 0)
        {
	        Guard.VerifyArgumentNotNull(targetStep, nameof(targetStep));

            if (currentStep != null)
            {
                if (batch == null)
                {
                    batch = BatchScan.FromID(session, documentSet.BatchID);
                }

                if (batch != null && batch.Status != BatchStatus.InProgress)
                {
                    batch.SetStatus(BatchStatus.InProgress, true);
                }

                // The status check runs before this return on purpose, so a same-step move still
                // marks the batch In Progress.
                if (currentStep.ID == targetStep.ID)
                {
                    return;
                }

	            currentStep.Exit(session, documentSet);
            }

            MoveDocumentSetToStep(session, documentSet, currentStep, targetStep, evaluatorID);

            if (targetStep.IsManualStep)
            {
                // Rules are tried only when the step is not set to automate manual work; a Pass
                // skips the manual step and routes on.
                if (!targetStep.Settings.StepSettings.Contains((long) StepSetting.AutomateManual) && BatchActionRuleSet.ExecuteRules(session, targetStep, documentSet) == BatchActionRuleResult.Pass)
                {
                    RouteDocumentSet(session, documentSet);
                }
                else
                {
                    switch (targetStep.Action)
                    {
                        // A verification step is entered only when it checks or modifies keywords;
                        // otherwise the set just waits there.
                        case BatchDocumentAction._Verification:

                            //Ensure Verify Step is configured to check/modify keywords
                            if (targetStep.Settings.ActionSettings.Contains((long)Meldanix.Core.Scanning.VerifySetting.CheckKeywords) ||
                                targetStep.Settings.ActionSettings.Contains((long)Meldanix.Core.Scanning.VerifySetting.ModifyKeywords))
                            {
                                targetStep.Entry(session, documentSet);
                            }
                            break;
                        case BatchDocumentAction.ManualXML:
                            targetStep.Entry(session, documentSet);
                            break;
                    }
                }
            }
            else
            {
                //Automated Import step needs to be routed. This second condition is in place to avoid check in/out behavior.
                //Repository Scan executes on return to the Scan process, after all documenst have been routed.
                if (targetStep.Action == BatchDocumentAction.AutomatedImport)
                {
                    RouteDocumentSet(session, documentSet);
                }
                else if (targetStep.Settings.StepSettings.Contains((long)StepSetting.ActionCompletesAutomatically) &&
                    ((targetStep.Action != BatchDocumentAction.ElectronicImport && 
                      targetStep.Action != BatchDocumentAction.Import) || 
                     (targetStep.Action == BatchDocumentAction.ElectronicImport && !targetStep.Settings.ActionSettings.Contains(ElectronicImportAssignScanSetting)) ||
                     (targetStep.Action == BatchDocumentAction.Import && !targetStep.Settings.ActionSettings.Contains(ImportAssignScanSetting))))
                {
                    targetStep.Entry(session, documentSet);
                    targetStep.Process(session, documentSet);
                }
            }
        }

        /// <summary>
        /// Creates a locked, In Progress batch in the target queue that keeps the old batch's name,
        /// start date and previous ID. The documents are moved across and taken off the old batch's
        /// list.
        /// </summary>
        private static BatchScan transferDocumentsToNewBatch(Session session, long scanQueueID, IList<Document> docsToTransfer, BatchDetails batchDetails)
        {
            ScanQueue targetQueue = ScanQueue.FromID(session.DataSourceName, scanQueueID);
            CreateBatchFromExistingProperties createBatchProperties = new CreateBatchFromExistingProperties()
            {
                TargetQueue = targetQueue,
                Name = batchDetails.Name,
                StartDate = batchDetails.StartDate,
                PreviousBatchID = batchDetails.BatchID
            };

            BatchScan newBatch = BatchScan.CreateBatchFromExisting(session, createBatchProperties, docsToTransfer.ToList());
            newBatch.Lock(LockType.CheckEditWorkBench);
            newBatch.AutoName();
            newBatch.SetStatus(BatchStatus.InProgress, true);

            foreach (Document doc in docsToTransfer)
            {
                newBatch.AddDocument(doc, doc.Status);
                batchDetails.Documents.Remove(doc);
            }

            // If every document left behind in the source batch belongs to the skipped document type group,
            // add those documents to the new batch as well so they are not left behind.
            if(batchDetails != null)
            {
                List<Document> remainingDocumentsInBatch = batchDetails.Documents;
                bool allRemainingDocsAreThirdParty = true;
                foreach(Document doc in remainingDocumentsInBatch)
                {
                    if(doc.DocumentTypeGroupID != FormDocumentGroupID)
                    {
                        allRemainingDocsAreThirdParty = false;
                        break;
                    }
                }
                if(allRemainingDocsAreThirdParty)
                {
                    foreach(Document doc in remainingDocumentsInBatch)
                    {
                        newBatch.AddDocument(doc, doc.Status);
                    }
                }
            }

            return newBatch;
        }

        /// <summary>
        /// Same as the transfer above but with a fresh, unnamed batch whose ID is assigned later.
        /// </summary>
        private static BatchScan addDocumentsToNewBatch(Session session, long scanQueueID, IList<Document> docsToTransfer)
        {
            ScanQueue targetQueue = ScanQueue.FromID(session.DataSourceName, scanQueueID);
            BatchScan newBatch = BatchScan.CreateBatch(session, targetQueue, CustomBatchFlags.DelayBatchIDAssignment);
            newBatch.Lock(LockType.CheckEditWorkBench);
            newBatch.AutoName();
            newBatch.SetStatus(BatchStatus.InProgress, true);

            foreach (Document doc in docsToTransfer)
            {
                newBatch.AddDocument(doc, doc.Status);
            }

            return newBatch;
        }

        /// <summary>
        /// Transfers a given set of documents to a new batch, and puts that batch into a given scan process
        /// </summary>
        /// <param name="session"></param>
        /// <param name="scanProcess"></param>
        /// <param name="batchDocs"></param>
        /// <param name="docsToTransfer"></param>
        /// <param name="batchDetails"></param>
        /// <returns>The new batch that was created for the transfer</returns>
        private static BatchScan transferDocumentsToNewBatch(Session session, ScanQueueProcess scanProcess,
            BatchDocumentsByBatchIdDictionary batchDocs, IList<Document> docsToTransfer, BatchDetails batchDetails)
        {
            // transfer the orphaned docs over to a new batch
            BatchScan newBatch = transferDocumentsToNewBatch(session, scanProcess.ScanQueueID, docsToTransfer, batchDetails);

            foreach (Document docToTransfer in docsToTransfer)
            {
                BatchDocument newBatchDoc = new BatchDocument(docToTransfer.ID, scanProcess.ID);
                newBatchDoc.Save(session);
                batchDocs.AddOrUpdate(newBatch.ID, newBatchDoc);
            }

            return newBatch;
        }

        private static BatchScan addDocumentsToNewBatch(Session session, ScanQueueProcess scanProcess, 
            BatchDocumentsByBatchIdDictionary batchDocs, IList<Document> docsToTransfer)
        {
            // transfer the orphaned docs over to a new batch
            BatchScan newBatch = addDocumentsToNewBatch(session, scanProcess.ScanQueueID, docsToTransfer);

            foreach (Document docToTransfer in docsToTransfer)
            {
                BatchDocument newBatchDoc = new BatchDocument(docToTransfer.ID, scanProcess.ID);
                newBatchDoc.Save(session);
                batchDocs.AddOrUpdate(newBatch.ID, newBatchDoc);
            }

            return newBatch;
        }

        /// <summary>
        /// Finds the custom import step for the given import type, falling back to the Unknown
        /// type. Without either, nothing is imported and an empty list is returned, while the
        /// tracking rows already saved are left without a set.
        /// </summary>
        private static List<BatchDocumentSet> importBatchDocuments(
            Session session, BatchDocumentsByBatchIdDictionary batchDocsByBatchID, 
            ScanQueueProcess scanProcess,
            ImportSettings importType)
        {
            List<BatchDocumentStep> newSteps = StatusStepDataAccessRegistry.Instance.GetService().Create(session).GetAllStepsInActiveProcess(scanProcess.ScanQueueID).ToList();
            List<BatchDocumentSet> sets = new List<BatchDocumentSet>();
            BatchDocumentStep importStepInfo = newSteps.Find(match => match.Action == BatchDocumentAction.CustomDocumentImport
                                            && match.Settings != null
                                            && match.Settings.ActionSettings.Contains((long) importType));
            if (importStepInfo == null)
            {
                importStepInfo = newSteps.Find(match => match.Action == BatchDocumentAction.CustomDocumentImport
                                            && match.Settings != null
                                            && match.Settings.ActionSettings.Contains((long) ImportSetting.Unknown));
                if (importStepInfo == null)
                {
                    // scan process needs to be configured to accept DIP/electronic/nn
                    ErrorViewerWriter.WriteMessage(
                        $"Cannot import documents to scanprocess ({scanProcess.ID}). There is not an appropriate import type configured.");
                    return sets;
                }
            }

            foreach (KeyValuePair<long, IList<BatchDocument>> pair in batchDocsByBatchID)
            {
                // create document set for this batch at this step
                BatchDocumentSet documentSet = BatchDocumentSet.Create(session, importStepInfo.ID, pair.Key, scanProcess.ScanQueueID, pair.Value);
                sets.Add(documentSet);
            }

            return sets;
        }

        /// <summary>
        /// Fuses every batch document at the given step and batch into one document set, skipping
        /// sets that are locked. Documents with no set (set ID 0) always seed a new fused set. If
        /// exactly one unlocked set exists and nothing else needs fusing, that set is returned
        /// unchanged and no new set is made. For example, groups {0: 2 docs, 7: 3 docs, 9: 1 doc}
        /// give one new set holding all 6, while {7: 3 docs} alone returns set 7. Returns null when
        /// there are no documents at the step.
        /// </summary>
        internal static BatchDocumentSet FuseBatchDocuments(Session session, long batchID, long statusStepID, long scanQueueID)
        {
            BatchDocumentSet fusedDocumentSet = null;

            // Get Batch Documents by Batch ID and Step ID
            var bddAccess = new BatchDocumentDataAccess(session);

            BatchDocumentList batchDocuments = bddAccess.GetBatchDocumentsByStatusStepIDAndBatchID(statusStepID, batchID);

            // Group the batch documents by document set
            var docSetGrouping = from bd in batchDocuments
                                 group bd by bd.DocumentSetID;

            if (batchDocuments?.Count > 0)
            {
                IGrouping<long,BatchDocument> sourceGroup = null;
                BatchDocumentSet sourceDocumentSet = null;
                // Key 0 means the documents belong to no set yet, so they cannot be left as they
                // are and always get a new set.
                IGrouping<long,BatchDocument> nonExistentFusedGroup = docSetGrouping.FirstOrDefault(group => group.Key == 0);

                if (nonExistentFusedGroup != null)
                {
                    List<BatchDocument> nonExistentDocs = nonExistentFusedGroup.ToList();
                    fusedDocumentSet = BatchDocumentSet.Create(session, statusStepID, batchID, scanQueueID, nonExistentDocs);
                    DocumentSetTransitionLog.LogFusion(session, nonExistentDocs, null, fusedDocumentSet, fusedDocumentSet.StatusStep);
                }

                // Loop through any remaining document ID groups (belonging to distinct doc sets)
                foreach (var docSetGroup in docSetGrouping)
                {
                    if(docSetGroup.Key > 0)
                    {
                        // Grab one of the document's set IDs so we can see if it is locked.
                        BatchDocumentSet currentDocSet = BatchDocumentSet.FromID(session, docSetGroup.Key);
                        LockableItem docSetLockable;
                        // A set counts as unlocked either when it reports no lock or when its lock
                        // record is open; locked sets keep their documents.
                        if(!currentDocSet.IsLocked(session, out docSetLockable) || 
                                docSetLockable != null && docSetLockable.LockStatus == LockStatus._Open)
                        {
                            // Add the docs to the fused doc set if unlocked
                            if (sourceGroup == null && fusedDocumentSet == null)
                            {
                                sourceGroup = docSetGroup;
                                sourceDocumentSet = currentDocSet;

                                continue;
                            }

                            if (fusedDocumentSet == null)
                            {
                                fusedDocumentSet = BatchDocumentSet.Create(session, statusStepID, batchID, scanQueueID);
                            }

                            List<BatchDocument> docsToFuse = docSetGroup.ToList();

                            fusedDocumentSet.AddDocumentRange(session, docsToFuse, fusedDocumentSet.StatusStep);
                            DocumentSetTransitionLog.LogFusion(session, docsToFuse, currentDocSet, fusedDocumentSet, fusedDocumentSet.StatusStep);
                        }
                    }
                }

                // Put the group that was put on the side into a fused doc set.
                if(sourceGroup != null)
                {
                    // If a fused doc set already exists, simply add the documents to the set, since it will resole to the original doc set.
                    if(fusedDocumentSet != null)
                    {
                        var bds = sourceGroup.ToList();
                        fusedDocumentSet.AddDocumentRange(session, bds, fusedDocumentSet.StatusStep);

                        BatchDocumentSet docSetOfCurrentBatchDocs = BatchDocumentSet.FromID(session, sourceGroup.Key);

                        DocumentSetTransitionLog.LogFusion(session, bds, docSetOfCurrentBatchDocs,
                            fusedDocumentSet, fusedDocumentSet.StatusStep);
                    
                        return fusedDocumentSet;
                    }
                    else
                    {
                        // Otherwise, if no fused doc set was created, return the source doc set so the pertinent events after the method call go through with the correct doc set.
                        return sourceDocumentSet;
                    }
                }
            }

            return fusedDocumentSet;
        }

        /// <summary>
        /// Every document is moved before the set's step is saved, so the set and its documents
        /// agree on the step when the transition is logged.
        /// </summary>
        private static void MoveDocumentSetToStep(Session session, BatchDocumentSet documentSet,
            BatchDocumentStep currentStep, BatchDocumentStep targetStep, long evaluatorID, BatchDocumentSubStatus subStatus = BatchDocumentSubStatus.None)
        {
            BatchDocumentList documents = documentSet.GetDocuments(session);
            
            foreach(BatchDocument document in documents)
            {
                document.MoveToStep(session, targetStep, subStatus);
            }
            
            documentSet.StatusStepID = targetStep.ID;
            documentSet.Save(session);

            // Log the transition.
            DocumentSetTransitionLog.LogTransition(session, documents, documentSet, currentStep, targetStep, evaluatorID);
        }
    }
}
