using System;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Bits of an agenda security row's flags (amsecurity.flags).
    /// </summary>
    [Flags]
    public enum SecurityFlags : long
    {
        /// <summary>
        /// The row's user group owns the meeting type's items; the owner group query reads rows
        /// whose flags equal 1.
        /// </summary>
        IsOwnerGroup = 1L,
    }
}
