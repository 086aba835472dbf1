/*
 * Import options as combinable bits, one for each setting from DocumentCreation to CreateNew.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum ImportSettings
    {
        /// <summary>
        /// None is zero, so HasFlag(None) is true for every value; test for it with equality
        /// instead.
        /// </summary>
        None = 0,
        DocumentCreation = 1 << 0,
        Image = 1 << 1,
        ExistingFiles = 1 << 2,
        Exports = 1 << 3,
        Transmission = 1 << 4,
        Indexing = 1 << 5,
        DocumentExport = 1 << 6,
        ApplicationProcessing = 1 << 7,
        ErroneousPages = 1 << 8,
        AuthorImport = 1 << 9,
        RoutingImport = 1 << 10,
        RestartTimersAtEndOfImport = 1 << 11,
        ApplyDefaultKeywordsDuringBatchStorage = 1 << 12,
        TransitionsAndSalesAllowed = 1 << 13,
        RequireKeywords = 1 << 14,
        OpenFile = 1 << 15,
        KeywordValidation = 1 << 16,
        DoNotLockDocTypes = 1 << 17,
        DocumentExclusive = 1 << 18,
        CreateNew = 1 << 19,
        /// <summary>
        /// NONE is a bit of its own, 1 &lt;&lt; 20, not zero, so it differs from None and can be
        /// combined with other bits.
        /// </summary>
        NONE = 1 << 20,
    }
}
