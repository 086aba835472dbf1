/*
 * Holds one scan batch and turns its raw stored fields into public values only when they are first
 * read. The ScanQueue is built on first access from ScanQueueID, ScanQueueName and
 * ScanQueueDefaultDocumentTypeID. Status is derived once from the numeric InternalStatus and then
 * kept in _status. Lock, Transition (through Clone) and the internal setter can all overwrite that
 * cached status, after which InternalStatus is no longer read. GetDocumentCounts, AddDocuments,
 * Lock and CreateIndexingBatch pass this batch's ID to the service-access objects on
 * Application.CoreContext. Lock and GetDocumentCounts attach this instance to the objects they
 * return.
 */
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
        /// <summary>
        /// Cached queue. It stays null until the getter builds it, or until the internal setter or
        /// Clone assigns it.
        /// </summary>
        private ScanQueue _scanQueue;



        /// <summary>
        /// Null means the public status has not been derived or assigned yet. Once it has a value,
        /// the getter returns it and ignores InternalStatus.
        /// </summary>
        private BatchStatus? _status;

        /// <summary>
        /// Gets the ScanQueue that this belongs to.
        /// </summary>
        public ScanQueue ScanQueue
        {
            get
            {
                // A queue is only built when a positive ScanQueueID is present. An ID of 0 or less
                // leaves the property null on every read, because nothing is cached in that case.
                if (_scanQueue == null && ScanQueueID > 0)
                {
                    // The default document type is looked up a single time, here. Later changes to
                    // ScanQueueDefaultDocumentTypeID have no effect on an already built queue.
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
            // Nothing is cached here. Each read calls GetUser again with the current
            // CreatedByUserID.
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
                if (_status == null)
                {
                    // The raw long is cast straight to the enum. Any number that matches no named
                    // case in the conversion falls to its default branch and becomes
                    // BatchStatus.Unknown.
                    _status = ConvertInternalStatusToPublicStatus((InternalBatchStatus)InternalStatus);
                }
                return _status.Value;
            }
            internal set { _status = value; }
        }

        internal long CreatedByUserID { get; set; }

        /// <summary>
        /// Raw numeric status as stored. It is only consulted while _status is still null.
        /// </summary>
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
            // The service result is returned unchanged. This batch's own fields are not touched.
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

            // The counts object gets a back-reference to this instance, so callers can get from
            // the counts back to the batch.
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
            // A null argument is rejected before any service call is made.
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
            // The service returns the lock and also reports a batch status through batchStatus.
            BatchLock batchLock =
                Application.CoreContext.ScanBatchServiceAccess.Lock(ID, out batchStatus);
            // The lock is only linked to this batch when one is returned. BatchLock.UnlockBatch
            // needs Batch.ID to unlock, and it updates this batch's Status afterwards.
            if (batchLock != null)
                batchLock.Batch = this;

            // Zero is treated as "no status reported", so the cached status stays as it was. For
            // example, batchStatus 0 leaves Status untouched, while any non-zero value is cast to
            // BatchStatus and replaces the cache.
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
            // CloseBatch returns the batch as it looks after closing. Its fields are copied onto
            // this instance below.
            ScanBatch updatedBatch = 
                Application.CoreContext.BatchServiceAccess.CloseBatch(ID);

            // A null result means the service did not close the batch. The exception is thrown
            // before any field of this instance changes.
            if (updatedBatch == null)
                throw new NotSupportedException("Batch not valid for Transition.");

            // This copies the refreshed values into this same object, so existing references to it
            // see the new state.
            Clone(updatedBatch);

            // This returns the status copied from the closed batch, not a status re-derived from
            // InternalStatus.
            return Status;
        }
        
        private static BatchStatus ConvertInternalStatusToPublicStatus(
            InternalBatchStatus internalBatchStatus)
        {
            // This maps each internal status to one public status. A few internal values share a
            // single public value, so the mapping cannot always be reversed.
            switch (internalBatchStatus)
            {
                case InternalBatchStatus.Custom:
                    return BatchStatus.Custom;

                case InternalBatchStatus.Unarchived:
                    return BatchStatus.AwaitingIndex;

                case InternalBatchStatus.InProgress:
                    return BatchStatus.IndexingInProgress;

                case InternalBatchStatus.Uncommitted:
                    return BatchStatus.Uncommitted;

                // All four recovery states map to IncompleteCommit. Callers of Status therefore
                // cannot tell these internal states apart.
                case InternalBatchStatus.RecoveryPartialCopy:
                case InternalBatchStatus.RecoveryFullCopy:
                case InternalBatchStatus.RecoveryDocumentsUpdated:
                case InternalBatchStatus.RecoveryPagesUpdated:
                    return BatchStatus.IncompleteCommit;

                case InternalBatchStatus.Committed:
                    return BatchStatus.Committed;

                case InternalBatchStatus.PurgeInProgress:
                    return BatchStatus.PurgeInProgress;

                case InternalBatchStatus.AwaitingOCR:
                    return BatchStatus.AwaitingFullTextOCR;

                case InternalBatchStatus.DSIncomplete:
                    return BatchStatus.DisconnectedScanningIncomplete;

                case InternalBatchStatus.IncompleteArchive:
                    return BatchStatus.IncompleteArchive;

                case InternalBatchStatus.AwaitingIndex2:
                    return BatchStatus.AwaitingIndexSecondary;

                case InternalBatchStatus.InProgress2:
                    return BatchStatus.SecondaryIndexingInProgress;

                case InternalBatchStatus.FailedOCR:
                    return BatchStatus.FailedFullTextOCR;

                case InternalBatchStatus.DocumentSlicer:
                    return BatchStatus.DocumentSeparationQueue;

                case InternalBatchStatus.EOBQueue:
                    return BatchStatus.ImageSegmentArchiverQueue;

                case InternalBatchStatus.Reindex:
                    return BatchStatus.Reindex;

                case InternalBatchStatus.ReindexInProgress:
                    return BatchStatus.ReindexInProgress;

                case InternalBatchStatus.QAImageQuality:
                    return BatchStatus.QAImageQuality;

                case InternalBatchStatus.QAReview:
                    return BatchStatus.QAReview;

                case InternalBatchStatus.QANeedRescan:
                    return BatchStatus.QANeedRescan;

                case InternalBatchStatus.ManagerResolution:
                    return BatchStatus.ManagerResolution;

                case InternalBatchStatus.QAReindex:
                    return BatchStatus.QAReindex;

                case InternalBatchStatus.QAReindexInProgress:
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

                case InternalBatchStatus.AwaitingAutomatedIndex:
                    return BatchStatus.AwaitingAutomatedIndex;

                case InternalBatchStatus.QAReviewInProgress:
                    return BatchStatus.QAReviewInProgress;

                case InternalBatchStatus.AwaitingDocumentClassification:
                    return BatchStatus.AwaitingDocumentClassification;

                case InternalBatchStatus.AwaitingIntelligentCaptureEOB:
                    return BatchStatus.AwaitingIntelligentCaptureEOB;

                case InternalBatchStatus.AwaitingIntelligentCaptureAP:
                    return BatchStatus.AwaitingIntelligentCaptureAP;

                case InternalBatchStatus.AwaitingQueueSorting:
                    return BatchStatus.AwaitingQueueSorting;

                case InternalBatchStatus.ArchivePreindexEIS:
                    return BatchStatus.ArchivePreIndexEIS;

                case InternalBatchStatus.ArchivePostindexEIS:
                    return BatchStatus.ArchivePostIndexEIS;

                case InternalBatchStatus.ArchivePrecommitEIS:
                    return BatchStatus.ArchivePreCommitEIS;

                case InternalBatchStatus.AwaitingPostIndexQueueSorting:
                    return BatchStatus.AwaitingPostIndexQueueSorting;

                case InternalBatchStatus.ImageProcessingInProgress:
                    return BatchStatus.ImageProcessingInProgress;

                case InternalBatchStatus.FullPageOCRInProgress:
                    return BatchStatus.FullPageOCRInProgress;

                case InternalBatchStatus.DocumentClassificationInProgress:
                    return BatchStatus.DocumentClassificationInProgress;

                case InternalBatchStatus.IntelligentEOBInProgress:
                    return BatchStatus.IntelligentEOBInProgress;

                case InternalBatchStatus.IntelligentAPInProgress:
                    return BatchStatus.IntelligentAPInProgress;

                case InternalBatchStatus.AdvancedCaptureInProgress:
                    return BatchStatus.AdvancedCaptureInProgress;

                // Any internal value not listed above, including numbers outside the enum's named
                // members, is reported as Unknown.
                default:
                    return BatchStatus.Unknown;
            }
        }
        /// <summary>
        /// Only six members are copied. ID, InternalStatus, ScanQueueID, ScanQueueName and the
        /// other raw queue fields keep their current values.
        /// </summary>
        private void Clone(ScanBatch clone)
        {
            // A null source leaves this instance unchanged.
            if (clone == null)
                return;

            EndDate = clone.EndDate;
            Name = clone.Name;
            // Reading clone.ScanQueue may build the clone's queue from its own IDs. Storing the
            // result here stops this instance's getter from rebuilding a queue, unless the value
            // is null.
            ScanQueue = clone.ScanQueue;
            StartDate = clone.StartDate;
            // Assigning Status sets _status directly. From then on this batch's InternalStatus no
            // longer affects the public status.
            Status = clone.Status;
            // Only the ID is copied. CreatedBy looks the user up again on its next read, because
            // that property caches nothing.
            CreatedByUserID = clone.CreatedByUserID;
        }
    }
}
