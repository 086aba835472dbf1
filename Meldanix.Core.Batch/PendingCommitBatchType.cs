namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The kind of batch a pending commit request (pendingcommit.batchtype) commits.
    /// </summary>
    public enum PendingCommitBatchType
    {
        ScanBatch = 0,
    }
}
