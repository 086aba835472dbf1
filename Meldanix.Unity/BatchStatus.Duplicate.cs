// A second definition of Meldanix.Unity.BatchStatus, moved here out of enums.cs unchanged:
// Constants.cs holds the one its callers name (ScanBatch maps InternalBatchStatus to those names),
// so this copy is kept out of the build by hand.
namespace Meldanix.Unity
{
    /// <summary>
    /// Defines values that represent the integration server state of a batch.
    /// </summary>
    public enum BatchStatus : long
    {
        /// <summary>
        /// The API does not recognize the batch status.
        /// </summary>
        Custom = InternalBatchStatus.Custom,
        /// <summary>
        /// The status is unknown
        /// </summary>
        Unknown = InternalBatchStatus.Unknown,
        /// <summary>
        /// The batch is unarchived.
        /// </summary>
        Unarchived = InternalBatchStatus.Unarchived,
        /// <summary>
        /// The batch documents are currently being copied and if the application stopped, where it left off is unknown.
        /// </summary>
        InProgress = InternalBatchStatus.InProgress,
        /// <summary>
        /// The batch documents have not been copied to permanent location yet.
        /// </summary>
        Uncommitted = InternalBatchStatus.Uncommitted,
        /// <summary>
        /// All the documents were being transferred to its permanent location when a system failure occurred.
        /// </summary>
        RecoveryPartialCopy = InternalBatchStatus.RecoveryPartialCopy,
        /// <summary>
        /// All the batch documents were copied to permanent location but no documents were updated in the database when a system failure occurred.
        /// </summary>
        RecoveryFullCopy = InternalBatchStatus.RecoveryFullCopy,
        /// <summary>
        /// The documents location were updated for all batch documents, but no pages were updated in the database when a system failure occurred.
        /// </summary>
        RecoveryDocumentsUpdated = InternalBatchStatus.RecoveryDocumentsUpdated,
        /// <summary>
        /// The batch documents have been copied and docs and pages were updated in database when a system failure occurred.
        /// </summary>
        RecoveryPagesUpdated = InternalBatchStatus.RecoveryPagesUpdated,
        /// <summary>
        /// The batch documents have been copied and docs and pages were updated in database.
        /// </summary>
        Committed = InternalBatchStatus.Committed,
        /// <summary>
        /// The batch documents are currently being purged.
        /// </summary>
        PurgeInProgress = InternalBatchStatus.PurgeInProgress,
        /// <summary>
        /// Scan batch status is Formats.
        /// </summary>
        Formats = InternalBatchStatus.Formats,
        /// <summary>
        /// Scan batch status is Jobs.
        /// </summary>
        Jobs = InternalBatchStatus.Jobs,
        /// <summary>
        /// Scan batch status is ScanQueues.
        /// </summary>
        ScanQueues = InternalBatchStatus.ScanQueues,
        /// <summary>
        /// Scan batch status is Unmatched.
        /// </summary>
        Unmatched = InternalBatchStatus.Unmatched,
        /// <summary>
        /// Scan batch status is AwaitingOCR.
        /// </summary>
        AwaitingOCR = InternalBatchStatus.AwaitingOCR,
        /// <summary>
        /// Scan batch status is AwaitingFullTextIndex.
        /// </summary>
        AwaitingFullTextIndex = InternalBatchStatus.AwaitingFullTextIndex,
        /// <summary>
        /// Scan batch status is AwaitingCleanup.
        /// </summary>
        AwaitingCleanup = InternalBatchStatus.AwaitingCleanup,
        /// <summary>
        /// Scan batch status is DSCheckedOut.
        /// </summary>
        DSCheckedOut = InternalBatchStatus.DSCheckedOut,
        /// <summary>
        /// Scan batch status is DSInComplete.
        /// </summary>
        DSIncomplete = InternalBatchStatus.DSIncomplete,
        /// <summary>
        /// Scan batch status is IncompleteArchive.
        /// </summary>
        IncompleteArchive = InternalBatchStatus.IncompleteArchive,
        /// <summary>
        /// Scan batch status is AwaitingIndex2.
        /// </summary>
        AwaitingIndex2 = InternalBatchStatus.AwaitingIndex2,
        /// <summary>
        /// Scan batch status is InProgress2.
        /// </summary>
        InProgress2 = InternalBatchStatus.InProgress2,
        /// <summary>
        /// Scan batch status is FailedOCR.
        /// </summary>
        FailedOCR = InternalBatchStatus.FailedOCR,
        /// <summary>
        /// Scan batch status is DocumentSlicer.
        /// </summary>
        DocumentSlicer = InternalBatchStatus.DocumentSlicer,
        /// <summary>
        /// Scan batch status is EOBQueue.
        /// </summary>
        EOBQueue = InternalBatchStatus.EOBQueue,
        /// <summary>
        /// Scan batch status is ADFErrorQueue.
        /// </summary>
        ADFErrorQueue = InternalBatchStatus.ADFErrorQueue,
        /// <summary>
        /// Scan batch status is Reindex.
        /// </summary>
        Reindex = InternalBatchStatus.Reindex,
        /// <summary>
        /// Scan batch status is ReindexInProgress.
        /// </summary>
        ReindexInProgress = InternalBatchStatus.ReindexInProgress,
        /// <summary>
        /// Scan batch status is CheckErrorQueue.
        /// </summary>
        CheckErrorQueue = InternalBatchStatus.CheckErrorQueue,
        /// <summary>
        /// Scan batch status is ADFDesicisionQueue.
        /// </summary>
        ADFDesicisionQueue = InternalBatchStatus.ADFDesicisionQueue,
        /// <summary>
        /// Scan batch status is AdministrativeRepair.
        /// </summary>
        AdministrativeRepair = InternalBatchStatus.AdministrativeRepair,
        /// <summary>
        /// Scan batch status is QAImageQuality.
        /// </summary>
        QAImageQuality = InternalBatchStatus.QAImageQuality,
        /// <summary>
        /// Scan batch status is QAReview.
        /// </summary>
        QAReview = InternalBatchStatus.QAReview,
        /// <summary>
        /// Scan batch status is QANeedRescan.
        /// </summary>
        QANeedRescan = InternalBatchStatus.QANeedRescan,
        /// <summary>
        /// Scan batch status is ManagerResolution.
        /// </summary>
        ManagerResolution = InternalBatchStatus.ManagerResolution,
        /// <summary>
        /// Scan batch status is QAReindex.
        /// </summary>
        QAReindex = InternalBatchStatus.QAReindex,
        /// <summary>
        /// Scan batch status is QAReindexInProgress.
        /// </summary>
        QAReindexInProgress = InternalBatchStatus.QAReindexInProgress,
        /// <summary>
        /// Scan batch status is InProcess.
        /// </summary>
        InProcess = InternalBatchStatus.InProcess,
        /// <summary>
        /// Scan batch status is PDFConversion.
        /// </summary>
        PDFConversion = InternalBatchStatus.PDFConversion,
        /// <summary>
        /// Scan batch status is ScheduledProcess.
        /// </summary>
        ScheduledProcess = InternalBatchStatus.ScheduledProcess,
        /// <summary>
        /// Scan batch status is ErrorCorrectionQueue.
        /// </summary>
        ErrorCorrectionQueue = InternalBatchStatus.ErrorCorrectionQueue,
        /// <summary>
        /// Scan batch status is AwaitingArchiveLink.
        /// </summary>
        AwaitingArchiveLink = InternalBatchStatus.AwaitingArchiveLink,
        /// <summary>
        /// Scan batch status is AwaitingAdhocOCR.
        /// </summary>
        AwaitingAdhocOCR = InternalBatchStatus.AwaitingAdhocOCR,
        /// <summary>
        /// Scan batch status is ExternalIndexing.
        /// </summary>
        ExternalIndexing = InternalBatchStatus.ExternalIndexing,
        /// <summary>
        /// Scan batch status is AwaitingBarcode.
        /// </summary>
        AwaitingBarcode = InternalBatchStatus.AwaitingBarcode,
        /// <summary>
        /// Scan batch status is ADFDecisionErrorQueue.
        /// </summary>
        ADFDecisionErrorQueue = InternalBatchStatus.ADFDecisionErrorQueue,
        /// <summary>
        /// Scan batch status is AwaitingImageProcessing.
        /// </summary>
        AwaitingImageProcessing = InternalBatchStatus.AwaitingImageProcessing,
        /// <summary>
        /// Scan batch status is CustomBatchProcess.
        /// </summary>
        CustomBatchProcess = InternalBatchStatus.CustomBatchProcess,
        /// <summary>
        /// Scan batch status is AwaitingAdHocRescan.
        /// </summary>
        AwaitingAdHocRescan = InternalBatchStatus.AwaitingAdHocRescan,
        /// <summary>
        /// Scan batch status is BranchCaptureBalancing.
        /// </summary>
        BranchCaptureBalancing = InternalBatchStatus.BranchCaptureBalancing,
        /// <summary>
        /// Scan batch status is BranchCaptureInProcess.
        /// </summary>
        BranchCaptureInProcess = InternalBatchStatus.BranchCaptureInProcess,
        /// <summary>
        /// Scan batch status is AwaitingAutomatedIndex.
        /// </summary>
        AwaitingAutomatedIndex = InternalBatchStatus.AwaitingAutomatedIndex,
        /// <summary>
        /// Scan batch status is AdHocAutomatedIndex.
        /// </summary>
        AdHocAutomatedIndex = InternalBatchStatus.AdHocAutomatedIndex,
        /// <summary>
        /// Scan batch status is PullSlips.
        /// </summary>
        PullSlips = InternalBatchStatus.PullSlips,
        /// <summary>
        /// Scan batch status is AwaitingAdHocVerify.
        /// </summary>
        AwaitingAdHocVerify = InternalBatchStatus.AwaitingAdHocVerify,
        /// <summary>
        /// Scan batch status is QAReviewInProgress.
        /// </summary>
        QAReviewInProgress = InternalBatchStatus.QAReviewInProgress,
        /// <summary>
        /// Scan batch status is ArchiveSynchPending.
        /// </summary>
        ArchiveSynchPending = InternalBatchStatus.ArchiveSynchPending,
        /// <summary>
        /// Scan batch status is ArchiveSynchComplete.
        /// </summary>
        ArchiveSynchComplete = InternalBatchStatus.ArchiveSynchComplete,
        /// <summary>
        /// Scan batch status is ArchiveSynchFailed.
        /// </summary>
        ArchiveSynchFailed = InternalBatchStatus.ArchiveSynchFailed,
        /// <summary>
        /// Scan batch status is ArchiveSynchQueued.
        /// </summary>
        ArchiveSynchQueued = InternalBatchStatus.ArchiveSynchQueued,
        /// <summary>
        /// Scan batch status is ArchiveSynchProcessed.
        /// </summary>
        ArchiveSynchProcessed = InternalBatchStatus.ArchiveSynchProcessed,
        /// <summary>
        /// Scan batch status is DTExportAwaitingTrans.
        /// </summary>
        DTExportAwaitingTrans = InternalBatchStatus.DTExportAwaitingTrans,
        /// <summary>
        /// Scan batch status is DTExportPendingVerify.
        /// </summary>
        DTExportPendingVerify = InternalBatchStatus.DTExportPendingVerify,
        /// <summary>
        /// Scan batch status is DTExportComplete.
        /// </summary>
        DTExportComplete = InternalBatchStatus.DTExportComplete,
        /// <summary>
        /// Scan batch status is DTExportErrors.
        /// </summary>
        DTExportErrors = InternalBatchStatus.DTExportErrors,
        /// <summary>
        /// Scan batch status is ArchiveSynchHistory.
        /// </summary>
        ArchiveSynchHistory = InternalBatchStatus.ArchiveSynchHistory,
        /// <summary>
        /// Scan batch status is DTExportHistory.
        /// </summary>
        DTExportHistory = InternalBatchStatus.DTExportHistory,
        /// <summary>
        /// Scan batch status is AwaitingIntelligentCaptureAP.
        /// </summary>
        AwaitingIntelligentCaptureAP = InternalBatchStatus.AwaitingIntelligentCaptureAP,
        /// <summary>
        /// Scan batch status is AwaitingQueueSorting.
        /// </summary>
        AwaitingQueueSorting = InternalBatchStatus.AwaitingQueueSorting,
        /// <summary>
        /// Scan batch status is ArchivePreindexEIS
        /// </summary>
        ArchivePreindexEIS = InternalBatchStatus.ArchivePreindexEIS,
        /// <summary>
        /// Scan batch status is ArchivePostindexEIS
        /// </summary>
        ArchivePostindexEIS = InternalBatchStatus.ArchivePostindexEIS,
        /// <summary>
        /// Scan batch status is ArchivePrecommitEIS
        /// </summary>
        ArchivePrecommitEIS = InternalBatchStatus.ArchivePrecommitEIS,
        /// <summary>
        /// Scan batch status is AwaitingPostIndexQueueSorting
        /// </summary>
        AwaitingPostIndexQueueSorting = InternalBatchStatus.AwaitingPostIndexQueueSorting,
        /// <summary>
        /// Scan batch status is FullPageOCRInProgress
        /// </summary>
        FullPageOCRInProgress = InternalBatchStatus.FullPageOCRInProgress,
        /// <summary>
        /// Scan batch status is IntelligentAPInProgress
        /// </summary>
        IntelligentAPInProgress = InternalBatchStatus.IntelligentAPInProgress,
        /// <summary>
        /// Scan batch status is AdvancedCaptureInProgress
        /// </summary>
        AdvancedCaptureInProgress = InternalBatchStatus.AdvancedCaptureInProgress,
        /// <summary>
        /// Scan batch status is AwaitingDocumentClassification
        /// </summary>
        AwaitingDocumentClassification = InternalBatchStatus.AwaitingDocumentClassification,
        /// <summary>
        /// Scan batch status is DocumentClassificationInProgress
        /// </summary>
        DocumentClassificationInProgress = InternalBatchStatus.DocumentClassificationInProgress,
        /// <summary>
        /// Scan batch status is AwaitingIntelligentCaptureEOB
        /// </summary>
        AwaitingIntelligentCaptureEOB = InternalBatchStatus.AwaitingIntelligentCaptureEOB,
        /// <summary>
        /// Scan batch status is IntelligentEOBInProgress
        /// </summary>
        IntelligentEOBInProgress = InternalBatchStatus.IntelligentEOBInProgress,
        /// <summary>
        /// Scan batch status is ImageProcessingInProgress
        /// </summary>
        ImageProcessingInProgress = InternalBatchStatus.ImageProcessingInProgress,
        /// <summary>
        /// Scan batch status is CustomBatchProcessInProgress
        /// </summary>
        CustomBatchProcessInProgress = InternalBatchStatus.CustomBatchProcessInProgress,
        /// <summary>
        /// Scan batch status is AwaitingClassificationVerification
        /// </summary>
        AwaitingClassificationVerification = InternalBatchStatus.AwaitingClassificationVerification,
        /// <summary>
        /// Scan batch status is ClassificationVerificationInProgress
        /// </summary>
        ClassificationVerificationInProgress = InternalBatchStatus.ClassificationVerificationInProgress,
        /// <summary>
        /// Scan batch status is ICAPVerification
        /// </summary>
        ICAPVerification = InternalBatchStatus.ICAPVerification,
        /// <summary>
        /// Scan batch status is SAPArchiveLinkComplete
        /// </summary>
        SAPArchiveLinkComplete = InternalBatchStatus.SAPArchiveLinkComplete
    }
}
