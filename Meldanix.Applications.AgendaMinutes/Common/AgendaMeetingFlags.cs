/*
 * Meeting state bits, one per value, so several combine and are tested with bitwise AND.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum AgendaMeetingFlags {
        kHasBeenRun = 0x1,
        Closed = 0x2,
        MinutesStarted = 0x4,
        Template = 0x8,
        Numbering = 0x10,
        Compiled = 0x20,
        Completed = 0x40,
    }
}
