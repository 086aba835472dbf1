namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contract for searching, locking and editing scan batches.
    /// </summary>
    internal interface IScanBatchServiceAccess
    {
        void AddDocuments(
            long batchID,
            System.Collections.Generic.IEnumerable<Document> documents);

        /// <param name="scanQueues"> Scan queues to search for batches </param>
        /// <param name="batchStatuses"> Batch statuses to search for </param>
        ScanBatchList ExecuteScanBatchQuery(
            System.Collections.Generic.IEnumerable<ScanQueue> scanQueues,
            System.Collections.Generic.IEnumerable<BatchStatus> batchStatuses);
        /// <summary>
        /// Returns the counts for one batch by ID.
        /// </summary>
        ScanBatchDocumentCounts GetDocumentCounts(long batchID);

        /// <summary>
        /// Lock a scan batch so that no other users can modify it
        /// </summary>
        /// <param name="batchID"> The id of the batch to lock </param>
        /// <param name="newBatchStatus"> The batch status of the batch, after locking it</param>
        /// <returns>A BatchLock object used to unlock the batch</returns>
        BatchLock Lock(long batchID, out long newBatchStatus);

        /// <summary>
        /// Counterpart of Lock; returns the batch status after unlocking.
        /// </summary>
        BatchStatus Unlock(long batchID);
        ScanBatch UpdateBatchProperties(EditableScanBatchProperties props);
    }
}
