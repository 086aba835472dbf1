/*
 * Bit flags of what is published; AgendaPacket and MinutesPacket are aliases with the same bits as
 * the upper-case names.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum PublishTypeFlags {
        AGENDAPACKET = 0x1,
        MINUTESPACKET = 0x2,
        Meeting = 0x4,
        Agenda = 0x8,
        Summary = 0x10,
        Minutes = 0x20,
        AgendaPacket = AGENDAPACKET,
        MinutesPacket = MINUTESPACKET,
    }
}
