/*
 * Bit flags for an item speaker; 0x1 marks one in queue.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum MemberItemSpeakerFlags {
        InQueue = 0x1,
    }
}
