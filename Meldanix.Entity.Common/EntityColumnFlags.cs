using System;

namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The parts of a date-time value that a query column shows; stored as the column's flags.
    /// </summary>
    [Flags]
    public enum EntityColumnFlags : long
    {
        None = 0,
        Date = 1,
        Time = 2
    }
}
