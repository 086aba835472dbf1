using System;

namespace Meldanix.Core
{
    /// <summary>
    /// The rescan mark kept in a page's imagetype column beside the rotation (bits 4-5), flip
    /// (bits 6-7) and page type (bits 12-13) fields. No caller or data gives it a number, so it
    /// takes bit 14, which none of those fields uses.
    /// </summary>
    [Flags]
    public enum PageRescan : long
    {
        PageRescan = 16384L,
    }
}
