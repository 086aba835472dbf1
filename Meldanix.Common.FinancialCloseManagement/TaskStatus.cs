namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// An enumeration of possible <see cref="StatusBase"/> levels that a task can achieve.
    /// </summary>
    public enum TaskStatus : long
    {
        /// <summary>
        /// Signifies a task awaiting a debit or credit amount to be supplied.
        /// </summary>
        AwaitingPreparation = 1,

        /// <summary>
        /// Signifies a task that has a debit or credit amount but has not yet been submitted for review.
        /// </summary>
        Preparation = 2,

        /// <summary>
        /// Signifies a task that has been submitted for review by a secondary user.
        /// </summary>
        Review = 3,

        /// <summary>
        /// Signifies that the task is awaiting a third (final) user to review.
        /// </summary>
        AdditionalReview = 4,

        /// <summary>
        /// Signifies a task that has been engraved on the book of enterprise-wide ledger.
        /// </summary>
        Closed = 5,

        /// <summary>
        /// Signifies a task that is non-applicable.
        /// </summary>
        NotApplicable = 100
    }
}
