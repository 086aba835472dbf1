/*
 * Names single bits of the second 64-bit extended system flag set. Members combine with bitwise
 * OR, and its one alias shares bit 16.
 */
namespace Meldanix
{
    using System;
    
    /// <summary>
    /// Extended system flags, second set.
    /// </summary>
    [Flags]
    public enum SystemExFlags2 : long
    {
        IgnoreOracleQueryHint = 1L,
        DoNotForceInitiateWorkflowOnReindex = 16L,
        DisplayMIKGValue = 32L,
        StoreAutoFillKeySetOnImport = 256L,
        LogLicenseUsage = 4096L,
        OrderXRefByID = 8192L,
        NoBlackAndWhiteMarkupPromotion = 16384L,
        PrintTitleAttachmentFileName = 32768L,
        VerifyNextAvailableItemnum = 262144L,
        RenditionSortTextRenditionLast = 1048576L,
        RenditionSortNewestRenditionFirst = 2097152L,
        NoWorkstationAccountsAllowed = 4194304L,
        UseDistinctForDocumentAndFolderQuery = 8388608L,
        PreventLeadingWildCardSearch = 16777216L,
        PreventTrailingWildCardSearch = 33554432L,
        UseMACAddressForWorkstationID = 67108864L,
        ApplyPrintFormatUserGroupSecurity = 134217728L,
        NoReverseAutofillFilter = 1073741824L,
        /// <summary>
        /// As a long, -2147483648L is 0xFFFFFFFF80000000, so it sets bits 31 through 63, not bit 31
        /// alone. A value holding it is negative, and masking with it matches any of those high
        /// bits.
        /// </summary>
        ImageMaskingEnabled = -2147483648L,
        // The configuration repository (017) sets this when workflow is not always initiated on reindex.
        WF_ALWAYS_INITIALIZE = DoNotForceInitiateWorkflowOnReindex,
    }
}
