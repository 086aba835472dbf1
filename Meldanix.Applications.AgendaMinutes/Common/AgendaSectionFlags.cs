/*
 * Section option bits that combine; HideIfEmpty and IsHideIfEmpty are distinct bits.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum AgendaSectionFlags {
        HideIfEmpty = 0x1,
        Default = 0x2,
        IsClosedSection = 0x4,
        IsHideIfEmpty = 0x8,
    }
}
