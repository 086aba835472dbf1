using System;

namespace Meldanix.Keywords
{
    /// <summary>
    /// Flags: values are powers of two and combine bitwise; 4 is not used.
    /// </summary>
    [Flags]
    public enum KeywordCopyOptions : long
    {
        None = 0L,

        NoCopy = 1L,

        NoValidate = 2L,

        HiddenKeywordsAreExplicit = 8L,

        PreventRecreateOfDeletedMultiInstanceRecords = 16L,

        PersistHiddenKeywords = 32L,
        MergeReplace = 4,
        NoClone = 64,
        AllowKeywordRemoval = 128,
        CopyOnlyValidKeywords = 256,
        CopyValidKeywordsAndResetHiddenOnes = 512,
        // The form adapter's options for applying its records to the document; no source gives
        // their numbers: the next free flags.
        ApplyInsertDeleteChanges = 1024,
        AddRecordsWithMatchingKeywords = 2048,
        SystemClassification = 4096,
        Default = None,
        NoValidation = NoValidate,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        FillKeywordValues = 0x2000,
        IncludeMissingKeywords = 0x4000,
        // The workflow keyword add's option to override the keyword type's own options.
        OverrideKeyOptions = 0x8000,
    }
}
