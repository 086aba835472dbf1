namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// Activity statuses
    /// </summary>
    public enum ActivityStatus : long
    {
        /// <summary>
        /// Activity is awaiting preparation
        /// </summary>
        AwaitingPreparation = 1,

        /// <summary>
        /// Activity is in prepartion
        /// </summary>
        Preparation = 2,

        /// <summary>
        /// Activity is in primary review
        /// </summary>
        Review = 3,

        /// <summary>
        /// Activity is in secondary review
        /// </summary>
        AdditionalReview = 4
    }
}
