namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Specifies the outcome of the task Validated QA Review.
    /// </summary>
    public enum QAReviewStatus
    {
        /// <summary>
        /// Documents in QA Review are returned to the Scanner for rescan.
        /// </summary>
        Rescan,

        /// <summary>
        /// Mark Documents which passed review as completed.
        /// </summary>
        Complete,

        /// <summary>
        /// Mark Documents which failed review as a Quality Exception (QE) and
        /// return to Batch Manager for indexing.
        /// </summary>
        Reindex,

        /// <summary>
        /// Mark Documents which failed review as a Quality Exception (QE) and
        /// return to Batch Manager for manual review.
        /// </summary>
        ManagerReview,

        /// <summary>
        /// Return Documents to the Scanner for rescan and to Batch Manager
        /// for indexing
        /// </summary>
        RescanAndReindex
    }
}
