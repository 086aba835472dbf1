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
        Default = None,
        NoValidation = NoValidate,
    }
}
