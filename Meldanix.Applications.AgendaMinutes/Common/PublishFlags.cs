/*
 * Bit flags for publishing supporting material; None is zero, and the others combine, e.g. 0x2 |
 * 0x4 gives 6.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum PublishFlags {
        None = 0,
        LinkAndEmbedSupportingMaterial = 0x1,
        AgendaSupportingMaterial = 0x2,
        MinutesSupportingMaterial = 0x4,
    }
}
