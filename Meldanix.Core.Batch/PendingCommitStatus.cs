namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The state of a pending commit request (pendingcommit.status); the batch services send it
    /// to the client as the batch's commit status.
    /// </summary>
    public enum PendingCommitStatus
    {
        Pending = 0,
    }
}
