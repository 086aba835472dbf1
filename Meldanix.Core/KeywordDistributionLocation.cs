namespace Meldanix.Core
{
    /// <summary>
    /// Where the values of a keyword type are distributed, as stored in a keyword type's
    /// DistributionType.
    /// </summary>
    public enum KeywordDistributionLocation : long
    {
        /// <summary>
        /// The values are distributed.
        /// </summary>
        Distributed = 1,
        /// <summary>
        /// The values are distributed and indexed.
        /// </summary>
        DistributedAndIndexed = 2
    }
}
