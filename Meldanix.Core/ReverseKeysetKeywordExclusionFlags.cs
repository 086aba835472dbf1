using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Which values a reverse keyset lookup keeps from being applied to a keyword (the flags of
    /// its keyword row): the primary keyword's value or its zero value, and the same for the
    /// secondary keywords.
    /// </summary>
    [Flags]
    public enum ReverseKeysetKeywordExclusionFlags : long
    {
        ExcludeValue = 1,
        ExcludeZero = 2,
        ExcludeSecondaryKeywordValue = 4,
        ExcludeSecondaryKeywordZeroValue = 8,
    }
}
