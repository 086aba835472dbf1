using System;
using System.Collections.Generic;

using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a scan batch within the system.
    /// </summary>
    public class ScanBatch : UnityObject, IBatch
    {
        private ScanQueue _scanQueue;



        private BatchStatus? _status;

        /// <summary>
        /// Gets the ScanQueue that this belongs to.
        /// </summary>
        public ScanQueue ScanQueue
        {
            get
            {
                // Built from the flat queue fields on first access; stays null when the queue ID
                // is zero or less.
                if (_scanQueue == null && ScanQueueID > 0)
                {
                    _scanQueue = new ScanQueue(Application)
                                 {
                                    ID = ScanQueueID,
                                    Name = ScanQueueName,
                                    DefaultDocumentType = Application.Core.DocumentTypes.Find(ScanQueueDefaultDocumentTypeID)
                                 };
                }

                return _scanQueue;
            }
            internal set { _scanQueue = value; }
        }

        /// <summary>
        /// The user who created the object.
        /// </summary>
        public User CreatedBy
        {
            get { return Application.Core.GetUser(CreatedByUserID, true); }
        }

        /// <summary>
        /// The date the batch ended indexing.
        /// </summary>
        public DateTime EndDate { get; internal set; }

        /// <summary>
        /// The system-wide unique identifier for the batch object.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// A name of the batch object.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The the batch started indexing.
        /// </summary>
        public DateTime StartDate { get; internal set; }

        /// <summary>
        /// The status for scan batches.  Not necessarily exactly the same as InternalBatchStatus, but
        /// is independent of it.
        /// </summary>
        public BatchStatus Status
        {
            get
            {
                // Converted from the internal status once; a value set later, by Lock, Transition
                // or an unlock, overrides it.
                if (_status == null)
                {
                    _status = ConvertInternalStatusToPublicStatus((InternalBatchStatus)InternalStatus);
                }
                return _status.Value;
            }
            internal set { _status = value; }
        }

        internal long CreatedByUserID { get; set; }

        internal long InternalStatus { get; set; }

        internal string ScanQueueAutoName { get; set; }

        internal long ScanQueueDefaultDocumentTypeID { get; set; }

        internal long ScanQueueID { get; set; }

        internal string ScanQueueName { get; set; }



        internal ScanBatch(Application app)
            :
            base(app)
        {
        }



        /// <summary>
        /// Create a new indexing batch object from this scan batch.
        /// </summary>
        /// <returns>An indexing batch object.</returns>
        public IndexingBatch CreateIndexingBatch()
        {
            IndexingBatch ret =
                Application.CoreContext.IndexingServiceAccess.GetBatchForIndexing(ID);

            return ret;
        }

        /// <summary>
        /// Returns the number of documents in this scan batch.
        /// </summary>
        /// <returns>An object containing the document counts for this batch.</returns>
        public ScanBatchDocumentCounts GetDocumentCounts()
        {
            ScanBatchDocumentCounts ret =
                Application.CoreContext.ScanBatchServiceAccess.GetDocumentCounts(ID);

            ret.ScanBatch = this;

            return ret;
        }

        /// <summary>
        /// Adds documents to the batch.
        /// </summary>
        /// <param name="documents">A list of documents.</param>
        /// <exception cref="ArgumentNullException">Thrown when the Documents property is null.</exception>
        public void AddDocuments(IEnumerable<Document> documents)
        {
            if (documents == null)
                throw ArgumentExceptions.ObjectNull(nameof(documents));

            Application.CoreContext.ScanBatchServiceAccess
                       .AddDocuments(ID, documents);
        }

        /// <summary>
        /// Lock the scan batch.
        /// </summary>
        /// <returns>A lock object.</returns>
        public BatchLock Lock()
        {
            long batchStatus;
            BatchLock batchLock =
                Application.CoreContext.ScanBatchServiceAccess.Lock(ID, out batchStatus);
            if (batchLock != null)
                batchLock.Batch = this;

            // A returned status of zero leaves the cached status unchanged.
            if (batchStatus != 0)
                Status = (BatchStatus)batchStatus;

            return batchLock;
        }

        /// <summary>
        /// Transition the scan batch.
        /// </summary>
        /// <returns>The new batch status</returns>
        public virtual BatchStatus Transition()
        {
            ScanBatch updatedBatch = 
                Application.CoreContext.BatchServiceAccess.CloseBatch(ID);

            // The server returns null when the batch cannot be closed.
            if (updatedBatch == null)
                throw new NotSupportedException("Batch not valid for Transition.");

            // Copies the server's values into this object, so existing references see the new
            // status.
            Clone(updatedBatch);

            return Status;
        }
        
        private static BatchStatus ConvertInternalStatusToPublicStatus(
            InternalBatchStatus internalBatchStatus)
        {
            // Several internal statuses collapse into one public one; for example the four
            // incomplete commit states all map to IncompleteCommit.
            switch (internalBatchStatus)
            {
                case InternalBatchStatus.Custom:
                    return BatchStatus.Custom;

                case InternalBatchStatus.AwaitingIndexing:
                    return BatchStatus.AwaitingIndex;

                case InternalBatchStatus.IndexingInProgress:
                    return BatchStatus.IndexingInProgress;

                case InternalBatchStatus.Closed:
                    return BatchStatus.Uncommitted;

                case InternalBatchStatus.IncompleteCommit:
                case InternalBatchStatus.IncompleteCommitIndexing:
                case InternalBatchStatus.IncompleteCommitAutoIndexing:
                case InternalBatchStatus.IncompleteCommitArchiveStaging:
                    return BatchStatus.IncompleteCommit;

                case InternalBatchStatus.Committed:
                    return BatchStatus.Committed;

                case InternalBatchStatus.PurgeInProgress:
                    return BatchStatus.PurgeInProgress;

                case InternalBatchStatus.AwaitingFullTextOCR:
                    return BatchStatus.AwaitingFullTextOCR;

                case InternalBatchStatus.DisconnectedScanningIncomplete:
                    return BatchStatus.DisconnectedScanningIncomplete;

                case InternalBatchStatus.IncompleteArchive:
                    return BatchStatus.IncompleteArchive;

                case InternalBatchStatus.AwaitingIndexSecondary:
                    return BatchStatus.AwaitingIndexSecondary;

                case InternalBatchStatus.SecondaryIndexingInProgress:
                    return BatchStatus.SecondaryIndexingInProgress;

                case InternalBatchStatus.FullPageOCRFailure:
                    return BatchStatus.FailedFullTextOCR;

                case InternalBatchStatus.ImageSeparationStaging:
                    return BatchStatus.DocumentSeparationQueue;

                case InternalBatchStatus.IncompleteArchiveSecondaryIndexing:
                    return BatchStatus.ImageSegmentArchiverQueue;

                case InternalBatchStatus.AwaitingReindexing:
                    return BatchStatus.Reindex;

                case InternalBatchStatus.ReindexingInProgress:
                    return BatchStatus.ReindexInProgress;

                case InternalBatchStatus.ImageQualityReview:
                    return BatchStatus.QAImageQuality;

                case InternalBatchStatus.DocumentReview:
                    return BatchStatus.QAReview;

                case InternalBatchStatus.ExceptionsReview:
                    return BatchStatus.QANeedRescan;

                case InternalBatchStatus.ManagerResolution:
                    return BatchStatus.ManagerResolution;

                case InternalBatchStatus.QAReindexing:
                    return BatchStatus.QAReindex;

                case InternalBatchStatus.QAReindexingInProgress:
                    return BatchStatus.QAReindexInProgress;

                case InternalBatchStatus.PDFConversion:
                    return BatchStatus.PDFConversion;

                case InternalBatchStatus.AwaitingArchiveLink:
                    return BatchStatus.AwaitingArchiveLink;

                case InternalBatchStatus.SAPArchiveLinkComplete:
                    return BatchStatus.SAPArchiveLinkComplete;

                case InternalBatchStatus.ExternalIndexing:
                    return BatchStatus.ExternalIndexing;

                case InternalBatchStatus.AwaitingBarcode:
                    return BatchStatus.AwaitingBarcode;

                case InternalBatchStatus.AwaitingImageProcessing:
                    return BatchStatus.AwaitingImageProcessing;

                case InternalBatchStatus.CustomBatchProcess:
                    return BatchStatus.CustomBatchProcess;

                case InternalBatchStatus.AwaitingAutoIndex:
                    return BatchStatus.AwaitingAutomatedIndex;

                case InternalBatchStatus.DocumentReviewInProgress:
                    return BatchStatus.QAReviewInProgress;

                case InternalBatchStatus.AwaitingPageClassification:
                    return BatchStatus.AwaitingDocumentClassification;

                case InternalBatchStatus.AwaitingAdvancedCaptureEOBIndexing:
                    return BatchStatus.AwaitingIntelligentCaptureEOB;

                case InternalBatchStatus.AwaitingAdvancedCaptureAPIndexing:
                    return BatchStatus.AwaitingIntelligentCaptureAP;

                case InternalBatchStatus.AwaitingQueueSorting:
                    return BatchStatus.AwaitingQueueSorting;

                case InternalBatchStatus.EISArchivePreIndex:
                    return BatchStatus.ArchivePreIndexEIS;

                case InternalBatchStatus.EISArchivePostIndex:
                    return BatchStatus.ArchivePostIndexEIS;

                case InternalBatchStatus.EISArchivePreCommit:
                    return BatchStatus.ArchivePreCommitEIS;

                case InternalBatchStatus.AwaitingPostIndexQueueSorting:
                    return BatchStatus.AwaitingPostIndexQueueSorting;

                case InternalBatchStatus.ImageProcessingInProgress:
                    return BatchStatus.ImageProcessingInProgress;

                case InternalBatchStatus.FullPageOCRInProgress:
                    return BatchStatus.FullPageOCRInProgress;

                case InternalBatchStatus.PageClassificationInProgress:
                    return BatchStatus.DocumentClassificationInProgress;

                case InternalBatchStatus.AdvancedCaptureEOBIndexingInProgress:
                    return BatchStatus.IntelligentEOBInProgress;

                case InternalBatchStatus.AdvancedCaptureAPIndexingInProgress:
                    return BatchStatus.IntelligentAPInProgress;

                case InternalBatchStatus.AdvancedCaptureIndexingInProgress:
                    return BatchStatus.AdvancedCaptureInProgress;

                // Internal values with no mapping report as Unknown instead of throwing.
                default:
                    return BatchStatus.Unknown;
            }
        }
        private void Clone(ScanBatch clone)
        {
            if (clone == null)
                return;

            EndDate = clone.EndDate;
            Name = clone.Name;
            // Takes the clone's queue object; the flat queue ID and name fields on this object are
            // not updated.
            ScanQueue = clone.ScanQueue;
            StartDate = clone.StartDate;
            Status = clone.Status;
            CreatedByUserID = clone.CreatedByUserID;
        }
    }
}
