using System;

namespace Meldanix.Entity
{
    /// <summary>
    /// Join bits of a query column's or constraint's flags, read when the compiler records the
    /// joins of its data address. They stay clear of the column's date/time bits (1, 2) and the
    /// constraint's join-predicate bit (4096).
    /// </summary>
    [Flags]
    internal enum EntityFieldFlags : long
    {
        /// <summary>The join of the address is a right outer join.</summary>
        fDisableLeftOuterJoin = 0x4000,

        /// <summary>Exactly this value: the join of the address is a full outer join.</summary>
        fSubqueryIs = 0x8000
    }
}
