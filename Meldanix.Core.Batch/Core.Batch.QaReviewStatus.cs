namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The review state of one document in QA review (qareviewstat.reviewstatus).
    /// </summary>
    public enum QaReviewStatus
    {
        NoStatus = 0,
        NotReviewed = 1,
        Ok = 2,
        PendingReview = 3,
    }
}
