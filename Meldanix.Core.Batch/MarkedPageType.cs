namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The outcome a QA review leaves on a document (qareviewstat.reviewstatus), as
    /// QAReviewProcess.MarkQAProcessCompleteOnDocument stores it.
    /// </summary>
    public enum MarkedPageType : long
    {
        /// <summary>
        /// The document passed review (QAReviewProcess marks a completed document with 1).
        /// </summary>
        Ok = 1,
        Rescan = 2,
        Reindex = 3,
        ManagerResolution = 4,
        RescanReindex = 5,
    }
}
