using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// Enum describing the connection type that should be used for connections to a data store
    /// </summary>
    internal enum ConnectionStringType
    {
        /// <summary>
        /// The connection string type could not be determined from the connection string.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The connection string is for an ODBC connection
        /// </summary>
        Odbc = 1,

        /// <summary>
        /// The connection string is for a SQL connection
        /// </summary>
        Sql = 2,

        /// <summary>
        /// The connection string is for an OLE DB connection
        /// </summary>
        OleDb = 3,
    }

    /// <summary>
    /// Enumerates the possible results of a checkout operation.
    /// </summary>
    public enum CheckOutStatus : long
    {
        /// <summary>
        /// The document has been successfully checked out.
        /// </summary>
        Succeeded,

        /// <summary>
        /// The document is already checked out to the same user.
        /// </summary>
        AlreadyCheckedOut,

        /// <summary>
        /// The document is already checked out to a different user.
        /// </summary>
        CheckedOutByDifferentUser,

        /// <summary>
        /// The user was not authorized to check out the document, potentially due to the document being part of a
        /// browse-only connection.
        /// </summary>
        UserNotAuthorizedToCheckOut,

        /// <summary>
        /// The document type does not allow checkouts.
        /// </summary>
        DocumentDoesNotAllowCheckOuts,

        /// <summary>
        /// The check out operation failed.
        /// </summary>
        CheckOutFailed,

        // The names the application server's EDM service writes these results under.
        Ok = Succeeded,
        AlreadyCheckedOutBySameUser = AlreadyCheckedOut,
        AlreadyCheckedOutByAnotherUser = CheckedOutByDifferentUser,
        UserNotAuthorized = UserNotAuthorizedToCheckOut,
        DocTypeMismatch = DocumentDoesNotAllowCheckOuts,
        Failure = CheckOutFailed,
    }

    /// <summary>
    /// Enumerates the possible statuses of a batch.
    /// </summary>
    public enum BatchStatus : long
    {
        /// <summary>
        /// The status is custom.
        /// </summary>
        Custom = -2,

        /// <summary>
        /// The status is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Indicates that the batch is awaiting indexing.
        /// </summary>
        AwaitingIndex = 0,

        /// <summary>
        /// Indicates that background indexing is in progress.
        /// </summary>
        IndexingInProgress = 1,

        /// <summary>
        /// Indicates that indexing is complete, but the batch has not been committed.
        /// </summary>
        Uncommitted = 2,

        /// <summary>
        /// Indicates that batch was partially commited due to file copy errors, and requires user intervention.
        /// </summary>
        IncompleteCommit = 3,

        /// <summary>
        /// Indicates that the batch has been committed.
        /// </summary>
        Committed = 8,

        /// <summary>
        /// Indicates that the batch was deleted and is being removed from the index and active folders
        /// </summary>
        PurgeInProgress = 9,

        /// <summary>
        /// Indicates that the batch is awaiting full-text OCR conversions.
        /// </summary>
        AwaitingFullTextOCR = 14,

        /// <summary>
        /// Indicates that page count incomplete
        /// </summary>
        DisconnectedScanningIncomplete = 18,

        /// <summary>
        /// Indicates that the archive of this batch is incomplete due to file copy errors
        /// </summary>
        IncompleteArchive = 19,

        /// <summary>
        /// Indicates that the batch was removed from primary indexing, and is awaiting secondary indexing.
        /// </summary>
        AwaitingIndexSecondary = 20,

        /// <summary>
        /// Indicating that the batch is currently being indexed by the Secondary Batch Indexes service.
        /// </summary>
        SecondaryIndexingInProgress = 21,

        /// <summary>
        /// Indicates that full-text OCR failed on this batch.
        /// </summary>
        FailedFullTextOCR = 22,

        /// <summary>
        /// Indicates that the batch is queued for separation by the Document Separation process.
        /// </summary>
        DocumentSeparationQueue = 23,

        /// <summary>
        /// Indicates that the batch is queued for archival by the Image Segment Archiver process.
        /// </summary>
        ImageSegmentArchiverQueue = 24,

        /// <summary>
        /// Indicates that the batch is queued for reindexing.
        /// </summary>
        Reindex = 26,

        /// <summary>
        /// Indicates that the batch is currently being reindexed.
        /// </summary>
        ReindexInProgress = 27,

        /// <summary>
        /// Indicates that the batch is queued and awaiting image quality assurance.
        /// </summary>
        QAImageQuality = 31,

        /// <summary>
        /// Indicates that the batch is queued and awaiting normal quality assurance.
        /// </summary>
        QAReview = 32,

        /// <summary>
        /// Indicates that the batch has been marked for rescanning.
        /// </summary>
        QANeedRescan = 33,

        /// <summary>
        /// Indicates that the batch has been marked for manager resolution.
        /// </summary>
        ManagerResolution = 34,

        /// <summary>
        /// Indicates that the batch has been marked for quality assurance reindexing.
        /// </summary>
        QAReindex = 35,

        /// <summary>
        /// Indicates that the batch is currently being reindexed in quality assurance.
        /// </summary>
        QAReindexInProgress = 36,

        /// <summary>
        /// Indicates that the batch is queued to have PDFs converted to non-PDF images.
        /// </summary>
        PDFConversion = 38,

        /// <summary>
        /// Indicates waiting to link to Archive documents.
        /// </summary>
        AwaitingArchiveLink = 41,

        /// <summary>
        /// Indicates that this batch is being indexed by an external service or engine.
        /// </summary>
        ExternalIndexing = 43,

        /// <summary>
        /// Indicates that the batch is queued and awaiting barcode processing by Barcode Recognition.
        /// </summary>
        AwaitingBarcode = 44,

        /// <summary>
        /// Indicates that Barcode Recognition has determined that this batch requires image processing.
        /// </summary>
        AwaitingImageProcessing = 46,

        /// <summary>
        /// Used: Reserved for use by customers.
        /// Indicates that the batch is waiting to have a custom batch process applied to it.
        /// </summary>
        CustomBatchProcess = 47,

        /// <summary>
        /// Indicates that the batch is awaiting Automated Indexing by Intelligent Capture processing.
        /// </summary>
        AwaitingAutomatedIndex = 51,

        /// <summary>
        /// Indicates that this batch is currently being processed by QA.
        /// </summary>
        QAReviewInProgress = 55,

        /// <summary>
        /// Indicates that the Authentication Provider has not yet completed processing of retry fields.
        /// </summary>
        AwaitingIntelligentCaptureAP = 67,

        /// <summary>
        /// Indicates that the batch is waiting for the Authentication Provider to complete processing of retry fields.
        /// </summary>
        [Obsolete("Use AwaitingIntelligentCaptureAP")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        AwaitingIntelligentIndex = AwaitingIntelligentCaptureAP,

        /// <summary>
        /// Indicates that the batch is waiting Unity Queue Sorting post-indexing, but pre-index EIS functions.
        /// </summary>
        AwaitingQueueSorting = 68,

        /// <summary>
        /// Indicates that the batch is awaiting a Pre-Index EIS process.
        /// </summary>
        ArchivePreIndexEIS = 70,

        /// <summary>
        /// Indicates that the batch is awaiting a Post-Index EIS process.
        /// </summary>
        ArchivePostIndexEIS = 71,

        /// <summary>
        /// Indicates that the batch is awaiting a Pre-Commit EIS process.
        /// </summary>
        ArchivePreCommitEIS = 72,

        /// <summary>
        /// Indicates that the batch is awaiting Post-Index Unity Queue Sorting.
        /// </summary>
        AwaitingPostIndexQueueSorting = 73,

        /// <summary>
        /// Indicates that the batch is currently awaiting the completion of full page OCR processing.
        /// </summary>
        FullPageOCRInProgress = 74,

        /// <summary>
        /// Indicates that the batch is currently awaiting the completion of Authentication Provider processing of fields with a Retry status.
        /// </summary>
        IntelligentAPInProgress = 75,

        /// <summary>
        /// Indicates that the batch is currently awaiting the completion of Advanced Capture processing.
        /// </summary>
        AdvancedCaptureInProgress = 76,

        /// <summary>
        /// Indicates that the batch is awaiting Intelligent Capture to apply Document Type indexing to un-indexed documents.
        /// </summary>
        AwaitingDocumentClassification = 77,

        /// <summary>
        /// Indicates that the batch is currently awaiting the completion of Intelligent Capture to apply Document Type indexing to un-indexed documents.
        /// </summary>
        DocumentClassificationInProgress = 78,

        /// <summary>
        /// Indicates that the batch is awaiting Intelligent Capture to apply Automated indexing and Document Separation to documents in this batch.
        /// </summary>
        AwaitingIntelligentCaptureEOB = 79,

        /// <summary>
        /// Indicates that the batch is currently awaiting the completion of Intelligent Capture to apply Automated indexing and Document Separation to documents in this batch.
        /// </summary>
        IntelligentEOBInProgress = 80,

        /// <summary>
        /// Indicates that the batch is currently awaiting the completion of image processing.
        /// </summary>
        ImageProcessingInProgress = 81,

        /// <summary>
        /// Use: Reserved for use by customers.
        /// Indicates that the batch is currently awaiting the completion of a custom batch process.
        /// </summary>
        CustomBatchProcessInProgress = 82,

        /// <summary>
        /// Indicates that the batch is awaiting classification verification by rule-based Intelligent Capture verification.
        /// </summary>
        AwaitingClassificationVerification = 83,

        /// <summary>
        /// Indicates that the batch is awaiting classification verification by rule-based Intelligent Capture verification.
        /// </summary>
        ClassificationVerificationInProgress = 84,

        /// <summary>
        /// Indicates that the batch is being indexed and verified by Intelligent Capture verification.
        /// </summary>
        ICAPVerification = 85,

        /// <summary>
        /// Indicates that the archiving failed with 'loadDocFromAIT' or similar error.
        /// </summary>
        SAPArchiveLinkComplete = 86,
    }

    /// <summary>
    /// Enumerates the possible processor types for a batch.
    /// </summary>
    public enum BatchType : long
    {
        /// <summary>
        /// The type is undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Indicates that the batch is intended for the processor framework - Unity Capture Services, Unity
        /// Capture On-Premise, or Captureware Server.
        /// </summary>
        Processor = 1,

        /// <summary>
        /// Indicates that the batch is intended for scanning.
        /// </summary>
        Scan = 2,
    }

    /// <summary>
    /// Shared delimiter constants.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// A private-use Unicode character, so it is unlikely to appear in ordinary text.
        /// </summary>
        public const string F102DELIMITER = "\uF102";
        /// <summary>
        /// Plain comma separator.
        /// </summary>
        public const string COMMADELIMITER = ",";
    }
}
