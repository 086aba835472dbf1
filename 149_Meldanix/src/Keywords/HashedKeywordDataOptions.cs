namespace Meldanix.Keywords
{
    /// <summary>
    /// Options for getting the hashed keyword data string.
    /// </summary>
    public enum HashedKeywordDataOptions : long
    {
        /// <summary>
        /// Ignore hidden keywords in the hash.
        /// </summary>
        IgnoreHiddenKeywords = 0,
        /// <summary>
        /// Treat hidden keywords as read only in the hash.
        /// </summary>
        TreatHiddenAsReadOnly = 1,
        /// <summary>
        /// Track restricted keyword types in the hash.
        /// </summary>
        TrackRestrictedKeywords = 2,
    }
}
