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
        /// <summary>
        /// Hash the keyword data as it was saved.
        /// </summary>
        SavedData,
        /// <summary>
        /// Hash every field, populated or not.
        /// </summary>
        PopulateAllFields,
        /// <summary>
        /// Hash the restricted keywords.
        /// </summary>
        Restricted,
        /// <summary>
        /// Hash the keyword data of a multi-record form.
        /// </summary>
        MultiRecord,
        /// <summary>
        /// Hash the keyword data of a stored item.
        /// </summary>
        ItemData,
        /// <summary>
        /// Hash the keyword records that are saved.
        /// </summary>
        SaveKeywordRecords,
        /// <summary>
        /// Allow the validation of the hash to be bypassed.
        /// </summary>
        AllowValidationBypass,
    }
}
