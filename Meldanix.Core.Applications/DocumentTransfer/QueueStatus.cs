namespace Meldanix.Core.Applications.DocumentTransfer
{
    /// <summary>
    ///  Represents the queue statu state machine.
    ///  When refactoring the DocumentTransfer <see cref="DocumentTransferQueueItem"/>s, since we use a state machine.  It will
    ///  only allow certain "Statuses" to be transitioned to. The state machine is recursive in the fact that once a status is given, 
    ///  it must adhere to the following Status transition rules. Also note, the following transition rules are NOT implemented in core, but only
    ///  used by the application. Meaning, we can statically compile this state machine when writing the application tool/act.
    ///  <example>
    ///  p = pending, q = queued, t = processing, c = complete
    /// p - p                                                                     
    /// p - q                                                                p - q
    /// p - q - p                                                   p - q    |     |
    /// p - q - p - n                                               |        |     |
    /// p - q - p - q                                               |        p - q |
    /// p - q - p - q - c                                           |              |
    /// p - q - p - q - x - g                                       |              |
    /// p - q - p - q - x - q                                       |              |  
    /// p - q - p - q - x - q - c                                   |              |
    /// p - q - p - q - x - q - x - g                               |              |
    /// p - q - p - q - x - q - x - q                               |              |
    /// p - q - p - q - x - q - x - q - c                           |              |
    /// p - q - p - q - x - q - x - q - x - g                       |              |
    /// p - q - p - q - x - q - x - q - x - q                       |              |
    /// p - q - p - q - x - q - x - q - x - q - c                   |              |
    /// p - q - p - q - x - q - x - q - x - q - x - g               |              |
    /// p - q - p - q - x - q - x - q - x - q - x - q               |              |
    /// p - q - p - q - x - q - x - q - x - q - x - q - c               |          | 
    /// p - q - p - q - x - q - x - q - x - q - x - q - x - g           |          | 
    /// p - q - p - q - x - q - x - q - x - q - x - q - x - q           |          |
    /// p - q - p - q - x - q - x - q - x - q - x - q - x - q - c       |          |
    /// p - q - p - q - x - q - x - q - x - q - x - q - x - q - x - g   |          |
    /// p - q - p - q - x - q - x - q - x - q - x - q - x - q - x - q   |-----------
    /// Terminology: 
    /// x - this can be any file in a file set. For documents the max size is 2
    ///     with the first file being the verification report and the last being the streamed file 
    /// x - if there is a -q then it must be followed up by a -g specifying queued or terminate.
    ///     (Note the x for this not fileset index dependent. It is always 1.)
    ///     A -q maybe preceded by a -p or -q, but not a -g
    ///  
    /// 
    /// </example>
    /// </summary>
    public enum QueueStatus : long
    {
        /// <summary>
        /// Default queue status, all items should be created in a pending status.
        /// </summary>
        Pending = 0L,

        /// <summary>
        /// Used when the DocumentTransferQueueItem has been processed.  There should be at least 1 complete Status, and
        /// this should signal readyness to be purged.
        /// </summary>
        Complete = 1L,

        /// <summary>
        /// DocumentTransferQueueItem has been queued, generally for transfer, although is possible for other
        /// uses in the future.
        /// </summary>
        Queued = 2L,

        /// <summary>
        /// Purged is a Final Status state, it allows for DocumentTransferQueueItems to be purged, when deleting row.
        /// </summary>
        Purged = 3L,

        /// <summary>
        /// When DocumentTransferQueueItems have been committed to the destination, this indicates they have been committed
        /// Committed is a valid end status, but is NOT Complete.
        /// </summary>
        Committed = 4L,

        /// <summary>
        /// An unrecoverable error did occur. This is an end Status.
        /// </summary>
        GenericUnrecoverableError = -1L,

        /// <summary>
        /// An error occured when trying to process a file
        /// </summary>
        UnableToProcessAFile = -2L,

        /// <summary>
        /// A non-fatal error did occur.  The DocumentTransferQueueItem can be queued to be processed again.
        /// </summary>
        GenericRecoverableError = 100L,

        /// <summary>
        /// The transfer was cancelled by the user or another process. This is an end Status
        /// </summary>
        TransferAborted = 101L,

        /// <summary>
        /// The document has been created but has not been added to the queue.
        /// </summary>
        NoQueue = 99L,

        /// <summary>
        /// Send package status (xfersend): waiting to be sent; the status of a pending queue item.
        /// </summary>
        SendAwaitingTransmission = Pending,

        /// <summary>
        /// Send package status (xfersend): the package was sent and is done.
        /// </summary>
        SendCompleted = Complete,

        /// <summary>
        /// Send package status (xfersend): the package was sent and waits for the receiver's verification.
        /// </summary>
        SendPendingVerification = Queued,

        /// <summary>
        /// Receive package status (xferrec): received and waiting to be processed.
        /// </summary>
        ReceivePendingProcessing = Pending,

        /// <summary>
        /// Receive package status (xferrec): processed and waiting to be committed.
        /// </summary>
        ReceiveAwaitingCommit = Queued,

        /// <summary>
        /// Receive package status (xferrec): committed to the destination.
        /// </summary>
        ReceiveCommitted = Committed
    }
}
