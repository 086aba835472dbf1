/*
 * Bit flags for a number type; both together give 3.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum NumberTypeItemFlags {
        FullOutline = 0x1,
        ContinuousNumbering = 0x2,
    }
}
