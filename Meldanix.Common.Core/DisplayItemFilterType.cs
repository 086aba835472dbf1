/*
 * Filter flags that combine bitwise: each member after None has one bit, so Standard | FullText is
 * 1 + 8 = 9.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum DisplayItemFilterType
    {
        None = 0,
        Standard = 1 << 0,
        Unknown = 1 << 1,
        Instances = 1 << 2,
        FullText = 1 << 3,
        Pinch = 1 << 4,
        Default = 1 << 5,
    }
}
