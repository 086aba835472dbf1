using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The sets of standard functions a new language definition holds.
    /// </summary>
    [Flags]
    public enum StandardFunctionCategories
    {
        None = 0,
        General = 0x1,
        String = 0x2,
        Numeric = 0x4,
        DateTime = 0x8,
        Conversion = 0x10,
        All = General | String | Numeric | DateTime | Conversion,
    }
}
