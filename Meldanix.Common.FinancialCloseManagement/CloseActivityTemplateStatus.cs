namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// An enumeration of possible <see cref="StatusBase"/> levels that an close activity style can achieve.
    /// </summary>
    public enum CloseActivityTemplateStatus : long
    {
        /// <summary>
        /// Signifies a close activity style that has not yet gone through the submission process.
        /// </summary>
        Proposed = 1,

        /// <summary>
        /// Signifies a close activity style that has gone through the submission process.
        /// </summary>
        Review = 2,

        /// <summary>
        /// Signifies a close activity style that has completed the submission process, but was rejected by an approver.
        /// </summary>
        Rejected = 3,

        /// <summary>
        /// Signifies a close activity style that has completed the submission process, and was approved by an approver.
        /// </summary>
        Approved = 4,

        /// <summary>
        /// Signifies a close activity style that is no longer being utilized.
        /// </summary>
        Deactivated = 5
    }
}
