using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Types;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Class that holds session state for a given Rescan process.
    /// Handles all page and batch updates for a Rescan
    /// </summary>
    public class RescanProcess : ManualProcessBase
    {
        /// <summary>
        /// Constructor for the rescan process
        /// </summary>
        /// <param name="session"></param>
        /// <param name="batch"></param>
        /// <param name="statusStepID"></param>
        public RescanProcess(Meldanix.Core.Session session, BatchScan batch, long statusStepID)
            : base(session, batch, statusStepID)
        { }

        /// <summary>
        /// Does nothing; closing a rescan goes through CloseAndTransitionRescan.
        /// </summary>
        public void StopRescan()
        {
        }

        /// <summary>
        /// Closes the batch based on the type of close(transition or not) and
        /// set the proper status based on the action. If it was a retry avoid 
        /// transitioning the batch.
        /// </summary>
        /// <param name="transition">Determines how it ended</param>
        public BatchStatus CloseAndTransitionRescan(bool transition, long rescannedPageCount, List<long> modifiedDocuments)
        {
            // Becomes true only when the batch was moved straight to RescannedQA or
            // CompleteQAReIndex, so the generic CloseAndTransition is skipped.
            bool setBatchStatusToQARescan = false;

            // Released marked documents before doing batch evaluation
            QAReviewProcess.ResetSpecifiedDocumentsForQAReview(_session, this.Batch.ID, modifiedDocuments);

            // A null list skips the audit entry, while an empty list is still logged with a
            // document count of zero.
            if (modifiedDocuments != null)
            {
                LogStopQARescan(_session, this.Batch, modifiedDocuments, rescannedPageCount);
            }

            // Custom scan processes route by status step settings and return here; the QA rescan
            // flags below never apply to them.
            if (this.Batch.ScanQueue.CustomScanProcess)
            {
                // With no modified documents, nothing is routed and the batch closes normally.
                if (modifiedDocuments != null && modifiedDocuments.Count > 0)
                {
                    foreach (long docID in modifiedDocuments)
                    {
                        Document doc = Document.FromID(_session, docID);
                        ResetDocumentStatusFromRescan(doc);
                    }

                    // Action setting 2 sends the rescanned documents to a linked review step
                    // instead of closing the batch.
                    if (this.StatusStep.Settings.ActionSettings.Contains(2))
                    {
                        BatchDocumentStep step = DocumentRouter.GetSourceListByAction(_session, this.StatusStep.ID, BatchDocumentAction.Rescanned).FirstOrDefault();
                        // A step configured to route but with no target is a configuration error,
                        // not something to skip silently.
                        if (step == null)
                        {
                            throw new InvalidConfigurationException("There is no Image Quality Review step linked to this Rescan step.");
                        }

                        DocumentRouter.MoveDocumentSetToTarget(_session, this.BatchDocumentSet, step);
                        // Returns without calling CloseAndTransition, so the batch status stays as
                        // the router left it.
                        return BatchStatus.RescannedImageQualityReview;
                    }
                }
                return CloseAndTransition(transition);
            }

            if (transition)
            {
                // Cleared on every transitioning close, even when the batch then goes through the
                // generic close.
                this.Batch.MarkedForQaRescan = false;
                if (this.Batch.ScanQueue != null &&
                    FlagUtility.IsFlagSet(this.Batch.ScanQueue.RawScanFlags4, ScanFlags4.AlwaysMoveToScanQARescanCompleteAndPublish))
                {
                    // A batch left incomplete by an earlier non-transitioning close is promoted
                    // now even if this session rescanned no pages.
                    if (rescannedPageCount > 0 ||
                        this.Batch.QaRescanIncomplete)
                    {
                        setBatchStatusToQARescan = ScanProcessManager.TryTransitionBatchToStatus(
                            _session, this.Batch, BatchStatus.RescannedQA);
                        // The incomplete mark is cleared and saved whether or not the transition
                        // succeeded.
                        this.Batch.QaRescanIncomplete = false;
                        this.Batch.Save();
                    }
                    else if (this.Batch.MarkedForQaReindex &&
                        this.Batch.Documents.All<Document>(document => document.Status == DocumentStatus.Active ||
                        document.Status == DocumentStatus.Offline ||
                        document.Status == DocumentStatus.InProgress) &&
                        !this.Batch.IsAnyPageInBatchMarkedForRescan())
                    {
                        // Reindex completion needs every document Active, Offline or InProgress
                        // and no page still marked for rescan.
                        setBatchStatusToQARescan = ScanProcessManager.TryTransitionBatchToStatus(
                            _session, this.Batch, BatchStatus.CompleteQAReIndex);
                    }
                }

                if (!setBatchStatusToQARescan)
                {
                    return CloseAndTransition(transition);
                }
                else
                {
                    // The batch already holds the status set by TryTransitionBatchToStatus.
                    return this.Batch.Status;
                }
            }
            else if (!transition && rescannedPageCount > 0 &&
                this.Batch.ScanQueue != null &&
                FlagUtility.IsFlagSet(this.Batch.ScanQueue.RawScanFlags4, ScanFlags4.AlwaysMoveToScanQARescanCompleteAndPublish))
            {
                // Mark as QARescan Incomplete in order to transition the batch
                // when all the documents are released or when reopened
                this.Batch.QaRescanIncomplete = true;
                // Saved before closing so the incomplete mark survives and the batch can
                // transition later when reopened or when all documents are released.
                this.Batch.Save();
                return CloseAndTransition(transition);
            }
            else
            {
                // Not transitioning with nothing rescanned closes the batch without changing
                // the QA rescan marks.
                return CloseAndTransition(transition);
            }

        }

        /// <summary>
        /// Used to set the status of a document to Active or OCR Requried
        /// when all the pages have been rescanned
        /// </summary>
        /// <param name="doc"></param>
        private void ResetDocumentStatusFromRescan(Document doc)
        {
            // Document.FromID can yield null for a missing document; such IDs are skipped.
            if (doc == null)
            {
                return;
            }

            // Only Offline and InProgress documents change; every other status is left alone.
            if (doc.Status == DocumentStatus.Offline ||
                doc.Status == DocumentStatus.InProgress)
            {
                // Maps InProgress to status value 1 and Offline to 0, cast straight from the
                // numbers.
                DocumentStatus newStatus = (DocumentStatus)((doc.Status == DocumentStatus.InProgress ? 1 : 0));
                UpdateDocumentStatus(doc, (long)newStatus);
            }
        }

        /// <summary>
        /// Log the batch action for the modified documents on stop rescan.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentIDs"></param>
        private static void LogStopQARescan(Session session, BatchScan Batch, IEnumerable<long> documentIDs, long rescannedPageCount)
        {
            // Counts each distinct ID once and only those that still resolve to a document; e.g.
            // IDs {5, 5, 9} with 9 missing give 1.
            long documentCount = documentIDs.Distinct().Count(
                docID => Meldanix.Core.Document.FromID(session, docID) != null);

            Meldanix.Core.Batch.Audit.ScanningLogAuditEntry.LogBatchAction(Batch, ScanningLogAuditEntry.Actions.StopQARescan,
                        null, documentCount, rescannedPageCount);
        }



        /// <summary>
        /// Adds process-level security overrides before loading documents so that loading is not
        /// blocked by page-rescan, page-attach or type-overwrite checks.
        /// </summary>
        public override Meldanix.Core.DocumentList GetProcessDocuments()
        {
            var securityOverride = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PageRescan);
            // Overrides go into GrantedProcessLevelClearanceList and are not disposed here, so
            // they last beyond this call.
            this.GrantedProcessLevelClearanceList.Add(securityOverride);
            this.GrantedProcessLevelClearanceList.Add(_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.CreatePageAttached));
            this.GrantedProcessLevelClearanceList.Add(_session.Security.OverrideDocumentTypeOverwriteConfiguration());

            GetDocumentsForRescan();

            return this.CoreDocuments;
        }

        public override bool IsValidStatus(BatchDocumentAction action)
        {
            // Custom processes are valid only for the action of their own status step; a null step
            // gives false.
            if (this.IsCustomProcess)
            {
                if (this.BatchDocumentSet?.StatusStep?.Action == action)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Non-custom processes accept any action while the batch is in ManualIndexing.
            return this.Batch?.Status == BatchStatus.ManualIndexing;
        }

        /// <summary>
        ///  Remove rescan marks on pages marked for rescan via query
        /// </summary>
        /// <param name="markedPagesParentDocs">list of pages per document with rescan marks</param>
        /// <param name="batchID"> batch level for updating the document</param>
        public void RemoveRescanMarkOnPages(ElementList markedPagesParentDocs, long batchID)
        {
            // Get queueID in case the document has not loaded the queue yet.. this will save time won't hit the database anymore
            long queueID = 0;
            // Queue ID stays 0 when the batch or its queue is missing, and is then passed to
            // SetPageRescanInfo as 0.
            BatchScan batch = BatchScan.FromID(_session, batchID);
            if (batch != null)
            {
                if (batch.ScanQueue != null)
                {
                    queueID = batch.ScanQueue.ID;
                }
            }

            foreach (Element markedPagesInDocument in markedPagesParentDocs)
            {
                // Each element carries "docId" and a "pages" list whose entries hold the page
                // index under "id".
                long docId = Convert.ToInt64(markedPagesInDocument.GetProperty("docId"));
                Document docToResetRescannPage = Document.FromID(_session, docId);
                ElementList markedPages = (ElementList)markedPagesInDocument.GetProperty("pages");
                // Pages of a document that no longer loads are skipped entirely.
                if (docToResetRescannPage != null)
                {
                    foreach (Element page in markedPages)
                    {
                        int pageNumber = Convert.ToInt32(page.GetProperty("id"));

                        using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PageRescan,
                                                                                        DocumentPrivilege.DocumentTypeReindex))
                        {
                            // -1 means the rescan mark was in an added page..  so we don't need to do any updates
                            if (pageNumber > -1 && docToResetRescannPage.DefaultRenditionOfLatestRevision.Pages.Count > pageNumber)
                            {
                                // Clears both insert-direction flags along with the rescan mark
                                // itself.
                                docToResetRescannPage.DefaultRenditionOfLatestRevision.Pages[pageNumber].AddPagesAfter = false;
                                docToResetRescannPage.DefaultRenditionOfLatestRevision.Pages[pageNumber].AddPagesBefore = false;
                                docToResetRescannPage.SetPageRescanInfo(pageNumber, queueID, false, false);
                            }
                        }
                    }

                    // Run once per document after all its pages are cleared.
                    ResetDocumentStatusFromRescan(docToResetRescannPage);
                }
            }
        }

        /// <summary>
        /// Toggle the rescan info for an individual page
        /// </summary>
        /// <param name="docID">The document ID</param>
        /// <param name="pageID">The page index</param>
        public void ToggleRescanInformation(long docID, long pageID)
        {
            Document doc = Document.FromID(_session, docID);

            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PageRescan,
                                                                                       DocumentPrivilege.DocumentTypeReindex))
            {
                // A document with no batch (BatchID 0 or less) or an out-of-range page index is
                // ignored.
                if (doc != null &&
                    doc.DefaultRenditionOfLatestRevision.Pages.Count > pageID &&
                    doc.BatchID > 0)
                {
                    // Batch security is bypassed only to read the queue ID.
                    using (_session.Security.OverrideBatchQuerySecurityChecks())
                    {
                        BatchScan batch = BatchScan.FromID(_session, doc.BatchID);
                        if (batch != null)
                        {
                            if (batch.ScanQueue != null)
                            {
                                // Flips the current mark: a marked page becomes unmarked and the
                                // other way round.
                                bool marked = !doc.DefaultRenditionOfLatestRevision.Pages[(int)pageID].NeedsRescan;
                                doc.SetPageRescanInfo((int)pageID, batch.ScanQueue.ID, marked, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the document information for the rescan process
        /// </summary>
        private void GetDocumentsForRescan()
        {
            RetrieveDocumentInformation();
        }

        /// <summary>
        /// Holds at most one document ID; 0 means nothing is waiting to be logged.
        /// </summary>
        private long PendingDocumentToBeLogged = 0;

        public void SetDocumentForLogging(long docID)
        {
            this.PendingDocumentToBeLogged = docID;
        }

        /// <summary>
        /// Clears only if the given ID is still the pending one, so a newer pending document is not
        /// dropped.
        /// </summary>
        public void ResetDocumentForLogging(long docID)
        {
            if (this.PendingDocumentToBeLogged == docID)
            {
                this.PendingDocumentToBeLogged = 0;
            }
        }

        public bool IsDocumentInRescanProcess(long docID)
        {
            if (this.CoreDocuments.Any(doc => doc.ID == docID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create a log entry
        /// </summary>        
        public void LogScanMorePagesQA(long docID)
        {
            // Check if need to log it. Only log it when user is editing a document in the Rescan Queue
            if (this.CoreDocuments.Any(doc => doc.ID == docID) && this.PendingDocumentToBeLogged == docID)
            {
                // -1 is passed as the count for this action.
                Meldanix.Core.Batch.Audit.ScanningLogAuditEntry.LogBatchAction(this.Batch, ScanningLogAuditEntry.Actions.ScanMorePages, 
                    null, -1, null, docID);

                Meldanix.Core.Audit.LogTransactionItem.DocModScannedMorePages transactionItem = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocModScannedMorePages>(_session);
                transactionItem.Document = Document.FromID(_session, docID);
                transactionItem.PageID = 0; 
                
                Meldanix.Core.Audit.TransactionLogAuditEntryList transactionLogAuditEntryList = new Meldanix.Core.Audit.TransactionLogAuditEntryList();
                transactionLogAuditEntryList.Add(transactionItem);
                transactionLogAuditEntryList.Save(_session.DataSourceName);
                // Cleared after saving so each SetDocumentForLogging produces at most one entry.
                this.PendingDocumentToBeLogged = 0;
            }
        }
    }
}
