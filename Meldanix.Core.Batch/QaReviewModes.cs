namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The kind of QA review a qareviewstat row records (qareviewstat.reviewmode).
    /// </summary>
    public enum QaReviewModes
    {
        QAReview = 1,
        BatchComplete = 2,
        MarkedForRescan = 3,
    }
}
