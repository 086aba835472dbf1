/*
 * Clears quality-assurance review states from a document set's documents and pages, then drops
 * batch-level QA markers once no document in the batch still holds the matching state, and writes
 * an audit entry. Configure turns the settings flags into private booleans and must run before
 * ExecuteProcess. Until then every flag is false, so only the batch check and the audit run. Each
 * document step loads documents under overridden query security and maps a Pending review state to
 * Normal and a Resolved review state to Resolved. Every step but ClearQAReview catches and logs
 * its own exceptions.
 */
using System;
using Meldanix;
using Microsoft.Extensions.Logging;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning;
using Meldanix.Logging;

namespace Meldanix.Core.Routing.Processors
{
    public class ClearQAStatusProcessor : ScanProcessorBase
    {
        /// <summary>
        /// These switches are set only in Configure and default to false. Each one turns on one
        /// clearing step, and the batch-flag check also reads them.
        /// </summary>
        private bool _clearQAReview;
        private bool _clearManagerResolution;
        private bool _clearQAReIndex;
        private bool _clearRescanDocument;
        private bool _clearRescanPage;
        private bool _clearScanAdditionalPages;
        
        public ClearQAStatusProcessor(IProcessorSettings settings) : base(settings){}

        /// <summary>
        /// Document states are cleared before ClearBatchFlagsIfNeeded scans the batch, so a marker
        /// can be dropped in the same run that clears its last document.
        /// </summary>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            if (_clearQAReview)
            {
                ClearQAReview(session, documentSet);
            }

            if (_clearManagerResolution)
            {
                ClearManagerResolution(session, documentSet);
            }

            if (_clearQAReIndex)
            {
                ClearQAReIndex(session, documentSet);
            }

            if (_clearRescanDocument)
            {
                ClearRescanDocument(session, documentSet);
            }

            if (_clearRescanPage)
            {
                ClearRescanDocumentPages(session, documentSet);
            }

            if (_clearScanAdditionalPages)
            {
                ClearScanAdditionalPages(session, documentSet);
            }

            ClearBatchFlagsIfNeeded(session, documentSet);
            LogBatchActionClearQAStatus(session, documentSet);
        }

        /// <summary>
        /// Update the processor's settings.
        /// </summary>
        /// <param name="settings">Settings to be configured.</param>
        public override void Configure(IProcessorSettings settings)
        {
            // Settings of any other type leave the switches as they were, and the base class is
            // configured either way.
            if (settings != null && settings is CustomBatchProcessingConfig)
            {
                var customBatchProcessingConfig = (CustomBatchProcessingConfig)settings;
                // Each switch reads one bit of Flags: with only the QAReviewStatus and RescanPage
                // bits set, only _clearQAReview and _clearRescanPage become true.
                _clearQAReview = FlagUtility.IsFlagSet(customBatchProcessingConfig.Flags, ClearQAStatusSettings.QAReviewStatus);
                _clearManagerResolution = FlagUtility.IsFlagSet(customBatchProcessingConfig.Flags, ClearQAStatusSettings.ManagerResolutionStatus);
                _clearQAReIndex = FlagUtility.IsFlagSet(customBatchProcessingConfig.Flags, ClearQAStatusSettings.ReIndexQAStatus);
                _clearRescanDocument = FlagUtility.IsFlagSet(customBatchProcessingConfig.Flags, ClearQAStatusSettings.RescanDocument);
                _clearRescanPage = FlagUtility.IsFlagSet(customBatchProcessingConfig.Flags, ClearQAStatusSettings.RescanPage);
                _clearScanAdditionalPages = FlagUtility.IsFlagSet(customBatchProcessingConfig.Flags,
                    ClearQAStatusSettings.ScanAdditionalPages);
            }

            base.Configure(settings);
        }

        public override void ValidateCurrentSettings()
        {
        }

        private void ClearQAReview(Session session, BatchDocumentSet documentSet)
        {
            // Resets the QA review status for the whole set in one data-access call by set ID,
            // without loading documents. An exception here is not caught and leaves ExecuteProcess
            // before any later step.
            var BatchDocumentDataAccess = new BatchDocumentDataAccess(session);
            BatchDocumentDataAccess.ResetQaReviewStatusForDocsInDocSet(documentSet.DocumentSetID);
        }

        private void ClearManagerResolution(Session session, BatchDocumentSet documentSet)
        {
            try
            {
                Document doc = null;
                foreach (var batchDocument in documentSet.GetDocuments(session))
                {
                    // The security override covers only the load, and disposing it restores the
                    // checks before the status change and save.
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDocument.DocumentID);
                    }

                    if (doc != null)
                    {
                        // Only the two manager review states change: ManagerPending_BeingReviewed
                        // becomes Normal and ManagerResolved_BeingReviewed becomes Resolved. Any
                        // other status stays as it is, but the document is still saved.
                        switch (doc.Status)
                        {
                            case DocumentStatus.ManagerPending_BeingReviewed:
                                doc.Status = DocumentStatus.Normal;
                                break;
                            
                            case DocumentStatus.ManagerResolved_BeingReviewed:
                                doc.Status = DocumentStatus.Resolved;
                                break;
                        }
                        doc.Save();  
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so documents already saved keep their new status
                // and the rest are left unchanged.
                ErrorViewerWriter.Write((ex), null, LogLevel.Error);
            }
        }

        private void ClearQAReIndex(Session session, BatchDocumentSet documentSet)
        {
            try
            {
                Document doc = null;
                foreach (var batchDocument in documentSet.GetDocuments(session))
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDocument.DocumentID);
                    }

                    if (doc != null)
                    {
                        // Follows the same mapping for the index review states:
                        // IndexPending_BeingReviewed becomes Normal and
                        // IndexResolved_BeingReviewed becomes Resolved.
                        switch (doc.Status)
                        {
                            case DocumentStatus.IndexPending_BeingReviewed:
                                doc.Status = DocumentStatus.Normal;
                                break;

                            case DocumentStatus.IndexResolved_BeingReviewed:
                                doc.Status = DocumentStatus.Resolved;
                                break;
                        }
                        doc.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write((ex), null, LogLevel.Error);
            }
        }

        private void ClearRescanDocument(Session session, BatchDocumentSet documentSet)
        {
            try
            {
                Document doc = null;
                foreach (var batchDocument in documentSet.GetDocuments(session))
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDocument.DocumentID);
                    }

                    if (doc != null)
                    {
                        // Follows the same mapping for the rescan review states:
                        // RescanPending_BeingReviewed becomes Normal and
                        // RescanResolved_BeingReviewed becomes Resolved.
                        switch (doc.Status)
                        {
                            case DocumentStatus.RescanPending_BeingReviewed:
                                doc.Status = DocumentStatus.Normal;
                                break;

                            case DocumentStatus.RescanResolved_BeingReviewed:
                                doc.Status = DocumentStatus.Resolved;
                                break;
                        }
                        doc.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write((ex), null, LogLevel.Error);
            }
        }

        private void ClearRescanDocumentPages(Session session, BatchDocumentSet documentSet)
        {
            try
            {
                Document doc = null;
                foreach (var batchDocument in documentSet.GetDocuments(session))
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDocument.DocumentID);
                    }

                    if (doc != null)
                    {
                        // Page indexes run from zero over the default rendition of the latest
                        // revision, and each page's rescan info is reset for this set's scan
                        // queue.
                        for (int i = 0; i < doc.DefaultRenditionOfLatestRevision.Pages.Count; i++)
                        {
                            doc.SetPageRescanInfo(i, documentSet.ScanQueueID, false, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write((ex), null, LogLevel.Error);
            }
        }

        private void ClearScanAdditionalPages(Session session, BatchDocumentSet documentSet)
        {
            try
            {
                Document doc = null;
                foreach (var batchDocument in documentSet.GetDocuments(session))
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDocument.DocumentID);
                    }

                    if (doc != null)
                    {
                        for (int i = 0; i < doc.DefaultRenditionOfLatestRevision.Pages.Count; i++)
                        {
                            // The page flags are changed in memory and saved with the document below.
                            doc.DefaultRenditionOfLatestRevision.Pages[i].AddPagesAfter = false;
                            doc.DefaultRenditionOfLatestRevision.Pages[i].AddPagesBefore = false;
                        }
                        doc.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write((ex), null, LogLevel.Error);
            }
        }

        private void ClearBatchFlagsIfNeeded(Session session, BatchDocumentSet documentSet)
        {
            // Each flag records whether any document in the whole batch is still in that kind of
            // review state, including documents outside this set.
            bool rescanItem = false;
            bool reindexItem = false;
            bool managerResolveItem = false;

            if (documentSet.Batch != null)
            {
                // The batch's Documents is an enumerator, walked with MoveNext and disposed by the
                // using block.
                using (var documents = documentSet.Batch.Documents)
                {
                    while (documents.MoveNext())
                    {
                        if (documents.Current.Status == DocumentStatus.IndexPending_BeingReviewed ||
                            documents.Current.Status == DocumentStatus.IndexResolved_BeingReviewed)
                        {
                            reindexItem = true;
                        }
                        if (documents.Current.Status == DocumentStatus.ManagerPending_BeingReviewed ||
                            documents.Current.Status == DocumentStatus.ManagerResolved_BeingReviewed)
                        {
                            managerResolveItem = true;
                        }
                        if (documents.Current.Status == DocumentStatus.RescanPending_BeingReviewed ||
                            documents.Current.Status == DocumentStatus.RescanResolved_BeingReviewed)
                        {
                            rescanItem = true;
                        }
                    }
                }

                // A marker is cleared only when this processor was set to clear that kind of state
                // and no document in the batch still holds it. For example, if one document is
                // still IndexResolved_BeingReviewed, MarkedForQaReindex stays true.
                if (!reindexItem && _clearQAReIndex)
                {
                    documentSet.Batch.MarkedForQaReindex = false;
                }

                if (!managerResolveItem && _clearManagerResolution)
                {
                    documentSet.Batch.MarkedForManagerResolution = false;
                }

                // The rescan marker covers three switches, so any of rescan document, rescan page
                // or scan additional pages lets it be cleared.
                if (!rescanItem && (_clearRescanDocument || _clearRescanPage || _clearScanAdditionalPages))
                {
                    documentSet.Batch.MarkedForQaRescan = false;
                }

                // The batch is saved whenever it is present, even when no marker changed.
                documentSet.Batch.Save();
            }
        }

        private static void LogBatchActionClearQAStatus(Session session, BatchDocumentSet documentSet)
        {
            // A Batch object already on the set is used directly, a positive BatchID loads the
            // batch by ID, and otherwise no audit entry is written.
            if (documentSet.Batch != null)
            {
                ScanningLogAuditEntry.LogBatchAction(
                    documentSet.Batch,
                    ScanningLogAuditEntry.Actions.ClearQAStatus);
            }
            else if (documentSet.BatchID > 0)
            {
                // For backward compatibility, when the Batch object is not provided
                // in the documentSet, get it the old-fashioned way.
                ScanningLogAuditEntry.LogBatchAction(
                    BatchScan.FromID(session, documentSet.BatchID),
                    ScanningLogAuditEntry.Actions.ClearQAStatus);
            }
        }
    }
}
