using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The flags of an image mask: its colour and when it is shown.
    /// </summary>
    [Flags]
    public enum ImageMaskFlags : long
    {
        None = 0,
        Black = 1,
        White = 2,
        Yellow = 4,
        ShowIfKeywordMissing = 8,
        ShowIfValueMatches = 16,
        ShowIfValueDoesNotMatch = 32,
        UseDateKeywordType = 64,
    }
}
