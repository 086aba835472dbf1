using System;

namespace Meldanix.Entity
{
    /// <summary>
    /// Masks over a query column's or constraint's flags (see <see cref="EntityFieldFlags"/>).
    /// </summary>
    [Flags]
    internal enum SMaskEntityFieldFlags : long
    {
        /// <summary>The join of the address is an inner join.</summary>
        fInnerJoin = 0x2000
    }
}
