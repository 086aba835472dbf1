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
        All = 16,
        Allow = 32,
        IndexDateValidation = 64,
        RetainBigStringKeywords = 128,
        ValidateContainer = 256,
    }
}
