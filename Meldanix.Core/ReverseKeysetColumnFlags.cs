using System;

namespace Meldanix.Core
{
    /// <summary>
    /// The role of a column of a reverse keyset lookup (the flags of its column row).
    /// </summary>
    [Flags]
    public enum ReverseKeysetColumnFlags : long
    {
        SearchKeyword = 1,
        ResultKeyword = 2,
        LastNameExtendedSearch = 4,
        FirstNameExtendedSearch = 8,
    }
}
