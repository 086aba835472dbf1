/*
 * Bit flags on a meeting; 0x1 marks it as recording.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum MeetingFlags {
        IsRecording = 0x1,
    }
}
