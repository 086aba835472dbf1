using System.Collections.Generic;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.Batch.Routing;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Core.Security;
using Meldanix.Core.CoreServices;

namespace Meldanix.Core.Batch.Audit
{
    /// <summary>
    /// Auditing for batch scanning v2.0. Based on NewBatchLoggingAPI.cs, however since it has
    /// so many changes from v1.0 to v2.0 it has been heavily modified.
    /// </summary>
    public class ScanningLogAuditEntry : DBAuditBase<scanninglog>
    {
        /// <summary>
        /// Log that an action was taken on a Batch.
        /// </summary>
        /// <param name="batch">Batch object to log</param>
        /// <param name="action">Action to log</param>
        /// <param name="subaction">Optional subaction to log</param>
        /// <param name="extraInfo1">Optional extra info param 1 (e.g., target document ID)</param>
        /// <param name="extraInfo2">Optional extra info param 2 (e.g., custom process ID)</param>
        /// <param name="docID">Document ID associated with this batch</param>
        public static void LogBatchAction(IBatch batch, Actions action,
                                          Subactions? subaction = null,
                                          long? extraInfo1 = null,
                                          long? extraInfo2 = null,
                                          long docID = 0)
        {
            ScanningLogAuditEntry auditEntry = new ScanningLogAuditEntry(batch, docID);

            auditEntry.Action = System.Convert.ToInt64(action);
            if (subaction.HasValue)
            {
                auditEntry.SubAction = System.Convert.ToInt64(subaction);
            }
            auditEntry.EventType = BatchEvent.Action;

            auditEntry.MessageText = string.Format("{0} ({1}) action: {2}",
                                                              batch.Name,
                                                              batch.ID,
                                                              action.ToString());
            // Without an explicit value the document count of the batch is recorded.
            auditEntry.ExtraInfo1 = extraInfo1 != null ? extraInfo1.GetValueOrDefault() : batch.TotalDocuments;

            if (extraInfo2.HasValue)
            {
                auditEntry.ExtraInfo2 = extraInfo2.Value;
            }
            else
            {
                // A negative count from the non-PDF query means the batch must be counted page by
                // page through its documents instead.
                var totalPageCount = new BatchScanDataAccess(auditEntry.Session).GetTotalPageCountForNonPDFBatch(batch.ID);
                // For example, a query result of -1 sends counting to the per-document path, while
                // 0 is kept as a real page count.
                auditEntry.ExtraInfo2 = totalPageCount >= 0
                                            ? totalPageCount
                                            : GetTotalPageCountForPDFBatch(auditEntry.Session, batch);
            }

            // The scanning log row is saved first; the matching processing log record below is
            // written only for create and delete.
            auditEntry.Save();

            // Only CreateBatch and DeleteBatch produce a processing log record; every other action
            // writes the scanning log row alone.
            if (action == Actions.CreateBatch)
            {
                var batchCreated = AuditEntry.NewEntry<LogProcessingItem.BatchCreated>(batch.Session);
                batchCreated.Batch = batch;

                // Batches that are not BatchScan, or have no scan queue, leave QueueID at its
                // default of zero.
                if (batch is BatchScan scanBatch && scanBatch.ScanQueue != null)
                {
                    batchCreated.QueueID = scanBatch.ScanQueue.ID;
                }
                batchCreated.Save();
            }
            else if (action == Actions.DeleteBatch)
            {
                var batchPurged = AuditEntry.NewEntry<LogProcessingItem.BatchPurged>(batch.Session);
                batchPurged.Batch = batch;

                if (batch is BatchScan scanBatch && scanBatch.ScanQueue != null)
                {
                    batchPurged.QueueID = scanBatch.ScanQueue.ID;
                }
                batchPurged.Save();
            }
        }

        /// <summary>
        /// Maps a batch status to the transition number stored as the action for Transition events.
        /// BeginCommit, ZonalOCRInProgress and the classification verification transitions have no
        /// status entry here.
        /// </summary>
        private static readonly Dictionary<BatchStatus, Transition> BatchStatusTransitionMap =
            new Dictionary<BatchStatus, Transition>
                {
                    {BatchStatus.AwaitingIndex, Transition.AwaitingIndex},
                    {BatchStatus.IndexingInProgress, Transition.IndexingInProgress},
                    {BatchStatus.SecondAwaitingIndex, Transition.SecondAwaitingIndex},
                    {BatchStatus.SecondInProgress, Transition.SecondInProgress},
                    {BatchStatus.AwaitingOCR, Transition.AwaitingOCR},
                    {BatchStatus.AwaitingCommit, Transition.AwaitingCommit},
                    {BatchStatus.FinishCommit, Transition.FinishCommit},
                    {BatchStatus.BeginPurge, Transition.BeginPurge},
                    {BatchStatus.FailedOCR, Transition.FailedOCR},
                    {BatchStatus.DocumentSlicer, Transition.DocumentSlicer},
                    {BatchStatus.EOBQueue, Transition.EOBQueue},
                    {BatchStatus.ReindexQueue, Transition.ReindexQueue},
                    {BatchStatus.ReindexInProgress, Transition.ReindexInProgress},
                    {BatchStatus.IncompleteDisconnectedScan, Transition.IncompleteDisconnectedScan},
                    {BatchStatus.CheckedoutDisconnectedScan, Transition.CheckedoutDisconnectedScan},
                    {BatchStatus.AdministrativeRepair, Transition.AdministrativeRepair},
                    {BatchStatus.QAImageQuality, Transition.QAImageQuality},
                    {BatchStatus.QAReview, Transition.QAReview},
                    {BatchStatus.QANeedRescan, Transition.QANeedRescan},
                    {BatchStatus.ManagerResolution, Transition.ManagerResolution},
                    {BatchStatus.QAReindex, Transition.QAReindex},
                    {BatchStatus.QAReindexInProgress, Transition.QAReindexInProgress},
                    {BatchStatus.PDFCConversion, Transition.PDFCConversion},
                    {BatchStatus.AwaitingArchiveLink, Transition.AwaitingArchiveLink},
                    {BatchStatus.SAPArchiveLinkComplete, Transition.SAPArchiveLinkComplete},
                    {BatchStatus.ExternalIndexing, Transition.ExternalIndexing},
                    {BatchStatus.AwaitingBarcode, Transition.AwaitingBarcode},
                    {BatchStatus.AwaitingImageProcess, Transition.AwaitingImageProcess},
                    {BatchStatus.AwaitingCustomProcess, Transition.AwaitingCustomProcess},
                    {BatchStatus.AwaitingZonalOCR, Transition.AwaitingZonalOCR},
                    {BatchStatus.QAReviewInProgress, Transition.QAReviewInProgress},
                    {BatchStatus.AwaitingIntelligentCaptureEOB, Transition.AwaitingIntelligentCaptureEOB},
                    {BatchStatus.AwaitingIntelligentCaptureAP, Transition.AwaitingIntelligentCaptureAP},
                    {BatchStatus.AwaitingQueueSorting, Transition.AwaitingQueueSorting},
                    {BatchStatus.PostindexEIS, Transition.PostindexEIS},
                    {BatchStatus.PreindexEIS, Transition.PreindexEIS},
                    {BatchStatus.PrecommitEIS, Transition.PrecommitEIS },
                    {BatchStatus.AwaitingQueueSorting2, Transition.AwaitingQueueSorting2},
                    {BatchStatus.ImageProcessingInProgress, Transition.ImageProcessingInProgress},
                    {BatchStatus.FullPageOCRInProgress, Transition.FullPageOCRInProgress},
                    {BatchStatus.IntelligentEOBInProgress, Transition.IntelligentEOBInProgress},
                    {BatchStatus.IntelligentAPInProgress, Transition.IntelligentAPInProgress},
                    {BatchStatus.CustomProcessingInProgress, Transition.CustomProcessingInProgress},
                    {BatchStatus.AwaitingDocumentClassification, Transition.AwaitingDocumentClassification},
                    {BatchStatus.DocumentClassificationInProgress, Transition.DocumentClassificationInProgress}
                };

        /// <summary>
        /// Log a batch processing operation
        /// </summary>
        /// <param name="process">Process to log</param>
        /// <param name="batch">Batch object to log</param>
        internal static void LogBatchProcess(IProcessStep process, BatchScan batch)
        {
            // Statuses absent from the map write no scanning log row at all; adding a status here
            // is what makes its transitions audited.
            if (BatchStatusTransitionMap.TryGetValue(process.BatchStatus, out var transitionLogRecord))
            {
                var auditEntry = new ScanningLogAuditEntry(batch, 0);
                var totalPageCount = new BatchScanDataAccess(auditEntry.Session).GetTotalPageCountForNonPDFBatch(batch.ID);
                // For transition events the action column holds the Transition number rather than
                // an Actions value.
                auditEntry.Action = System.Convert.ToInt64(transitionLogRecord);
                auditEntry.EventType = BatchEvent.Transition;
                auditEntry.ExtraInfo1 = batch.TotalDocuments;
                auditEntry.ExtraInfo2 = totalPageCount >= 0
                                            ? totalPageCount
                                            : GetTotalPageCountForPDFBatch(auditEntry.Session, batch);
                auditEntry.MessageText = string.Format("{0} ({1}) transitioned to {2}",
                                                       batch.Name,
                                                       batch.ID,
                                                       transitionLogRecord.ToString());
                auditEntry.Save();
            }
        }

        /// <summary>
        /// Adds the page count of the default rendition of each document's latest revision; an
        /// empty batch yields zero.
        /// </summary>
        private static long GetTotalPageCountForPDFBatch(Session session, IBatch batch)
        {
            long totalPageCount = 0;
            // The documents collection is disposed after counting.
            using (var results = batch.Documents)
            {
                foreach (var item in results)
                {
                    totalPageCount += item.DefaultRenditionOfLatestRevision.GetPageCount(session);
                }
            }

            return totalPageCount;
        }

        /// <summary>
        /// Creates a new batch logging entry
        /// </summary>
        /// <param name="batch">The batch to create a logging entry for</param>
        /// <param name="docID">The doc ID</param>
        public ScanningLogAuditEntry(IBatch batch, long docID = 0)
        {
            // A batch without a positive ID cannot be referenced by the log row, so the
            // constructor refuses it before touching the session.
            if (batch.ID < 1)
            {
                throw new System.InvalidOperationException("Cannot log event for batch with no ID.");
            }

            // The batch must also implement ISessionState; the entry saves through the batch's own
            // session.
            SessionObject = ((Meldanix.Data.Legacy.ISessionState)batch).SessionObject;
            this.BatchID = batch.ID;
            this.DocumentID = docID;

            // Queue number stays unset unless the batch is a BatchScan with a scan queue.
            if (batch is BatchScan scanBatch && scanBatch.ScanQueue != null)
            {
                this.ScanQueueID = scanBatch.ScanQueue.ID;
            }
        }

        /// <summary>
        /// Sets the user ID for this audit entry.
        /// </summary>
        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }

        /// <summary>
        /// Sets the workstation ID for this audit entry.
        /// </summary>
        protected sealed override long WorkstationId
        {
            set { DataObject.registernum = value; }
        }

        /// <summary>
        /// Sets the log time at the point this object is serialized.
        /// </summary>
        protected sealed override System.DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }

        /// <summary>
        /// Gets / Sets batch action enumeration.
        /// </summary>
        protected sealed override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }

        /// <summary>
        /// Gets / Sets batch subaction enumeration.
        /// </summary>
        protected sealed override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }

        /// <summary>
        /// Sets the severity level for this log entry.
        /// </summary>
        protected sealed override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }

        /// <summary>
        /// Sets the trace level of this log entry.
        /// </summary>
        protected sealed override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }

        /// <summary>
        /// Gets/sets the event type being recorded.
        /// </summary>
        protected BatchEvent EventType
        {
            get { return (BatchEvent)DataObject.eventnum; }
            set { DataObject.eventnum = (long)value; }
        }

        /// <summary>
        /// Gets/sets the documentid.
        /// </summary>
        protected long DocumentID
        {
            get { return DataObject.itemnum; }
            set { DataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets/sets the batchid.
        /// </summary>
        protected long BatchID
        {
            get { return DataObject.batchnum; }
            set { DataObject.batchnum = value; }
        }

        /// <summary>
        /// Gets/sets the scanqueueid.
        /// </summary>
        protected long ScanQueueID
        {
            get { return DataObject.queuenum; }
            set { DataObject.queuenum = value; }
        }

        /// <summary>
        /// Gets/sets the messagetext.
        /// </summary>
        protected string MessageText
        {
            get { return DataObject.messagetext; }
            set { DataObject.messagetext = value; }
        }

        /// <summary>
        /// Gets/sets the extrainfo1.
        /// </summary>
        protected long ExtraInfo1
        {
            get { return DataObject.extrainfo1; }
            set { DataObject.extrainfo1 = value; }
        }

        /// <summary>
        /// Gets/sets the extrainfo2.
        /// </summary>
        protected long ExtraInfo2
        {
            get { return DataObject.extrainfo2; }
            set { DataObject.extrainfo2 = value; }
        }

        //
        //  Scanning Audit Events
        //

        /// <summary>
        /// Batch actions.
        /// </summary>
        public enum Actions : long
        {
            /// <summary>
            /// These numbers are stored in actionnum of the scanning log, so existing values must
            /// not be renumbered.
            /// </summary>
            AnyCreateBatch = 199,

            CreateBatch = 200,

            DeleteBatch = 201,

            PerformIndex = 202,

            PerformSecondIndex = 203,

            PerformOCR = 204,

            ScanMoreBatch = 205,

            SkipOCR = 206,

            FullIndexBatch = 207,

            CancelBatch = 208,

            CommitBatchManual = 209,

            CommitBatchAuto = 210,

            OCRBatchAuto = 211,

            ChangeScanQueue = 212,

            PerformReindex = 213,

            BarcodeAppendPage = 214,

            SupervisorAdvance = 215,

            SupervisorCheckin = 216,

            PerformQAImageQuality = 217,

            PerformQAReview = 218,

            PerformQARescan = 219,

            PerformManagerResolution = 220,

            PerformQAReindex = 221,

            PerformAdministrativeRepair = 222,

            PerformPDFConversion = 223,

            SkipPDFConversion = 224,

            PDFConvertAuto = 225,

            SkipDocumentSeparation = 226,

            PerformDocumentSeparation = 227,

            CancelExternalIndex = 228,

            /// <summary>
            /// Log that a batch was created from an SendToScan
            /// </summary>
            CreateBatchFromDIP = 229,

            ScanMorePages = 230,

            BarcodeAppendDocument = 231,

            /// <summary>
            /// Keyword match document detection type
            /// </summary>
            KeywordMatchAppendDocument = 232,

            /// <summary>
            /// Barcode processing
            /// </summary>
            PerformBarcodeProcessing = 233,

            /// <summary>
            /// Image processing
            /// </summary>
            PerformImageProcessing = 234,

            /// <summary>
            /// Image processing auto
            /// </summary>
            ImageProcessAuto = 235,

            /// <summary>
            /// Barcode processing auto
            /// </summary>
            BarcodeProcessAuto = 236,

            /// <summary>
            /// Archive link
            /// </summary>
            SendToArchiveLink = 237,

            /// <summary>
            /// EOB slicing type
            /// </summary>
            PerformEOBSlicing = 238,

            /// <summary>
            /// Custom processing step
            /// </summary>
            PerformCustomProcess = 239,

            /// <summary>
            /// Skip a custom processing step
            /// </summary>
            SkipCustomProcess = 240,

            CreateBatchFromExisting = 241,

            SkipEOBSlicing = 242,

            SkipReIndexing = 243,

            PerformAdHocRescan = 244,

            PerformAutomatedIndex = 245,

            AutomatedIndexAuto = 246,

            SkipAutomatedIndex = 247,

            /// <summary>
            /// AP/AR Intelligent Capture
            /// </summary>
            PerformICAP = 248,

            /// <summary>
            /// AP/AR Intelligent Capture Auto
            /// </summary>
            ICAPAuto = 249,

            /// <summary>
            /// Skip AP/AR Intelligent Capture
            /// </summary>
            SkipICAP = 250,

            /// <summary>
            /// Perform queue sorting (Auto)
            /// </summary>
            PerformQueueSorting = 251,

            /// <summary>
            /// Perform queue sorting automatic processing
            /// </summary>
            QueueSortingAuto = 252,

            /// <summary>
            /// Skip image processing
            /// </summary>
            SkipImageProcessing = 253,

            /// <summary>
            /// Skip queue sorting status/action
            /// </summary>
            SkipQueueSorting = 254,

            /// <summary>
            /// Skip barcode processing status/action
            /// </summary>
            SkipBarcodeProcessing = 255,

            /// <summary>
            /// Skip preindex EIS status/action
            /// </summary>
            SkipPreindexEIS = 256,

            /// <summary>
            /// Perform queue sorting (post scan station)
            /// </summary>
            PerformQueueSorting2 = 257,

            /// <summary>
            /// Perform queue sorting automatic processing (post scan station)
            /// </summary>
            QueueSortingAuto2 = 258,

            /// <summary>
            /// Skip queue sorting status/action (post scan station)
            /// </summary>
            SkipQueueSorting2 = 259,

            /// <summary>
            /// Complete Acquisition action
            /// </summary>
            CompleteAcquisition = 260,

            /// <summary>
            /// Post-index EIS batches are verified before being sent to external storage (AWSCloudStorage Blending, etc)
            /// </summary>
            PostindexEIS = 261,

            /// <summary>
            /// Pre-commit EIS batches are verified before being sent to external storage (AWSCloudStorage Blending, etc)
            /// </summary>
            PrecommitEIS = 262,

            /// <summary>
            /// Scan more pages step, used during QA Review.
            /// </summary>
            ScanMorePagesQA = 263,

            /// <summary>
            /// Problem batch action.
            /// </summary>
            QAResetStatus = 264,

            /// <summary>
            /// Problem batch action.
            /// </summary>
            QAResetAll = 265,

            /// <summary>
            /// End of Indexing.
            /// </summary>
            EndIndex = 266,

            /// <summary>
            /// End of Second Indexing.
            /// </summary>
            EndSecondIndex = 267,

            /// <summary>
            /// End of QA Image quality.
            /// </summary>
            EndQAImageQuality = 268,

            /// <summary>
            /// End of QA Review.
            /// </summary>
            EndQAReview = 269,

            /// <summary>
            /// End of QA Rescan.
            /// </summary>
            EndQARescan = 270,

            /// <summary>
            /// End of Manager Resolution.
            /// </summary>
            EndManagerResolution = 271,

            /// <summary>
            /// End of QA Reindex.
            /// </summary>
            EndQAReindex = 272,

            /// <summary>
            /// End of Document Separation.
            /// </summary>
            EndDocumentSeparation = 273,

            /// <summary>
            /// End of Reindex.
            /// </summary>
            EndReindex = 274,

            /// <summary>
            /// Perform IntelligentCaptureEOB processing outside of auto mode
            /// </summary>
            PerformICEOB = 275,

            /// <summary>
            /// Skip IntelligentCaptureEOB processing outside of auto mode
            /// </summary>
            SkipICEOB = 276,

            /// <summary>
            /// Perform Doc Prep from a QA state
            /// </summary>
            PerformDocPrep = 277,

            /// <summary>
            /// Stop Doc Prep from a QA state and interrupt batch transitions
            /// </summary>
            StopDocPrep = 278,

            /// <summary>
            /// Send to Meldanix Workflow action
            /// </summary>
            SendToWorkflow = 279,

            /// <summary>
            /// Clear QA status (may resume from processing queue)
            /// </summary>
            ClearQAStatus = 280,
            ScanDocument = 281,
            // The names the indexing, committed batch and rescan callers give the actions above.
            MANUAL_INDEX_STARTED = PerformIndex,
            MANUAL_INDEX_COMPLETED = EndIndex,
            MANUAL_SECONDARY_INDEX_STARTED = PerformSecondIndex,
            MANUAL_SECONDARY_INDEX_COMPLETED = EndSecondIndex,
            RE_INDEX_STARTED = PerformReindex,
            RE_INDEX_COMPLETED = EndReindex,
            MANAGER_RESOLUTION_STARTED = PerformManagerResolution,
            MANAGER_RESOLUTION_COMPLETED = EndManagerResolution,
            MoveBatch = ChangeScanQueue,
            StopQARescan = EndQARescan,
            // The Canvas QA and document separation services' names for opening a batch in a QA
            // step, by the batch's status, and for opening document separation.
            QaImgQualPlaced_bt = PerformQAImageQuality,
            QaRescanResOpen_bt = PerformQARescan,
            QaOpen_bt = PerformQAReview,
            QaReindexOpen_bt = PerformQAReindex,
            QaIrQaOpen_bt = PerformQAReview,
            OpenDocumentSeparation = PerformDocumentSeparation,
            // Actions that no member above holds: the next unused numbers.
            UploadBatch = 282,
            APPENDED_DOCUMENTS = 283,
            ReviewActionsNotSubmitted_Manager = 284,
            ReviewActionsNotSubmitted_ReIndex = 285,
            ReviewActionsNotSubmitted_QA = 286,
            QaRescanComplete = 287,
            // Document separation saved in a batch; no source gives its number, so it takes an
            // unused one from the top of the gap above the ones before.
            SaveDocsep = 299,
            // The Canvas batch services' names: scanning appended to a batch, the end of scanning,
            // and opening and closing document preparation, under their names above; scanning
            // appended to a document takes the next unused number.
            AppendToBatch = APPENDED_DOCUMENTS,
            ScanningEnded = CompleteAcquisition,
            BatchOpenedDocPrep = PerformDocPrep,
            BatchClosedDocPrep = StopDocPrep,
            AppendToDocument = 288,
        }

        /// <summary>
        /// Batch actions' subactions.
        /// </summary>
        public enum Subactions : long
        {
            CreatedFromScanner = 1,

            CreatedFromSweep = 2,

            CreatedByAPI = 3,

            CreatedFromBatchID = 4,

            CreatedFromScanFromDisk = 5,

            CustomProcessID = 6,

            ImageProcessingType = 7,

            TargetDocumentID = 8,
        }

        /// <summary>
        /// Log transitions that occur when a process step completes
        /// </summary>
        public enum Transition : long
        {
            /// <summary>
            /// Stored in actionnum for transition events; values are persisted, so do not renumber.
            /// There is no 30.
            /// </summary>
            AwaitingIndex = 1,

            IndexingInProgress = 2,

            SecondAwaitingIndex = 3,

            SecondInProgress = 4,

            AwaitingOCR = 5,

            AwaitingCommit = 6,

            BeginCommit = 7,

            FinishCommit = 8,

            BeginPurge = 9,

            FailedOCR = 10,

            DocumentSlicer = 11,

            EOBQueue = 12,

            ReindexQueue = 13,

            ReindexInProgress = 14,

            IncompleteDisconnectedScan = 15,

            CheckedoutDisconnectedScan = 16,

            AdministrativeRepair = 17,

            QAImageQuality = 18,

            QAReview = 19,

            QANeedRescan = 20,

            ManagerResolution = 21,

            QAReindex = 22,

            QAReindexInProgress = 23,

            PDFCConversion = 24,

            AwaitingArchiveLink = 25,

            ExternalIndexing = 26,

            AwaitingBarcode = 27,

            AwaitingImageProcess = 28,

            AwaitingCustomProcess = 29,

            AwaitingZonalOCR = 31,

            QAReviewInProgress = 32,

            AwaitingIntelligentCaptureAP = 33,

            AwaitingQueueSorting = 34,

            /// <summary>
            /// Pre-index EIS batch transition
            /// </summary>
            PreindexEIS = 35,

            /// <summary>
            /// Post-index EIS batch transition
            /// </summary>
            PostindexEIS = 36,

            /// <summary>
            /// Pre-commit EIS batch transition
            /// </summary>
            PrecommitEIS = 37,

            /// <summary>
            /// Waiting for queue sorting (post scan station)
            /// </summary>
            AwaitingQueueSorting2 = 38,

            /// <summary>
            /// Full page OCR - new multi-threaded image processing
            /// </summary>
            FullPageOCRInProgress = 39,

            /// <summary>
            /// Intelligent Capture for AP/AR batches in progress status
            /// </summary>
            IntelligentAPInProgress = 40,

            /// <summary>
            /// Zonal OCR - new multi-threaded image processing
            /// </summary>
            ZonalOCRInProgress = 41,

            /// <summary>
            /// Intelligent Capture for EOB/EOP awaiting status
            /// </summary>
            AwaitingIntelligentCaptureEOB = 42,

            /// <summary>
            /// Intelligent Capture for EOB/EOP in progress status
            /// </summary>
            IntelligentEOBInProgress = 43,

            /// <summary>
            /// Image processing - new multi-threaded image processing
            /// </summary>
            ImageProcessingInProgress = 44,

            /// <summary>
            /// Document classification awaiting status
            /// </summary>
            AwaitingDocumentClassification = 45,

            /// <summary>
            /// Document classification in-progress status
            /// </summary>
            DocumentClassificationInProgress = 46,

            /// <summary>
            /// Custom processing - new multi-threaded image processing
            /// </summary>
            CustomProcessingInProgress = 47,

            /// <summary>
            /// Pending status for awaiting classification verification by an operator
            /// </summary>
            AwaitingClassificationVerification = 48,

            /// <summary>
            /// In-progress status for classification verification by an operator
            /// </summary>
            ClassificationVerificationInProgress = 49,

            SAPArchiveLinkComplete = 50
        }
    }
}
