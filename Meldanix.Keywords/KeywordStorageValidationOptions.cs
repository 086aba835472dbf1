using System;

namespace Meldanix.Keywords
{
    /// <summary>
    /// ValidateAll is -1, so every bit is set and it also covers flags added later.
    /// </summary>
    [Flags]
    public enum KeywordStorageValidationOptions : long
    {
        None = 0,

        ValidateAgainstType = 1,

        ValidateVisibility = 2,

        ValidateReadOnly = 4,

        ValidateSecurityMask = 8,

        ValidateAll = -1,
        Allow = 16,
        IndexDateValidation = 32,
        RetainBigStringKeywords = 64,
        ValidateContainer = 128,
        All = 255,
        FailInvalidValue = 256,
        Default = None,
        // The disconnected archiver's storage options; no caller or data gives their bits.
        DontAutoFillDateAndTimes = 512,
        TrimStorageStrings = 1024,
        UpdateDateCreated = 2048,
        UpdateLastModified = 4096,
        // Unique keyword types are checked unless this is cleared (the workflow core's keyword
        // copy clears it); no caller or data gives its bit, so it takes an unused one.
        NonUniqueKwType = 8192,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        FailOnMissingRequiredKeywords = 0x4000,
        StandardForUserDocumentSave = 0x8000,
    }
}
