using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Bits of a file type's flags column. FT_AVAILABLEFORUSERS marks a file type shown in an
    /// external viewer; no caller or data gives it a number, so it takes the first bit.
    /// </summary>
    [Flags]
    public enum FileTypeFlags : long
    {
        FT_AVAILABLEFORUSERS = 1L,
    }
}
