/*
 * Bit flags of published meeting documents; None is zero and each document kind has its own bit.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum PublishedMeetingDocumentTypeFlags {
        None = 0,
        PublicAgenda = 0x1,
        PublicMinutes = 0x2,
        AgendaToGo = 0x4,
        PublicMeetingPacket = 0x8,
        PublicAgendaPacket = 0x10,
    }
}
