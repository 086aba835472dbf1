using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum KeysetExpansionOptions
    {
        AllowMultiKeywordExpansion = 1 << 0,
        ExpandSingleInstance = 1 << 1,
        DisallowMultiKeywordExpansion = 1 << 2,
        AllowMultipleKeywords = 1 << 3,
        ExpandSecondary = 1 << 4,
        AutoFillKeywords = 1 << 5,
        ExpandRelatedKeysets = 1 << 6,
        ExpandAllMatches = 1 << 7,
        FillKeywordsOptimized = 1 << 8,
        IsFlagSet = 1 << 9,
        FillVirtualRecords = 1 << 10,
        Overwrite = 1 << 11,
        KeepValues = 1 << 12,
        Clear = 1 << 13,
        Backup = 1 << 14,
        SingleInstanceEdit = 1 << 15,
        OverwritePreviousValue = 1 << 16,
        IgnoreExistingInstances = 1 << 17,
        ExpandKeysets = 1 << 18,
        ExpandKeywords = 1 << 19,
        Interactive = 1 << 20,
        // The disconnected form filler's expansion into record skeletons; no caller gives its bit.
        Skeleton = 1 << 21,
        // The Unity document service's expansion of a document's keyset after a keyword change.
        DynamicOnly = 1 << 22,
    }
}
