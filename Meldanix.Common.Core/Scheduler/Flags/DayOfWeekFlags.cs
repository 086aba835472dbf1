/*
 * Day-of-week bits with Monday lowest; all seven together make 0x7F.
 */
using System;

namespace Meldanix.Common.Core.Scheduler.Flags {
    [Flags]
    public enum DayOfWeekFlags {
        Monday = 0x1,
        Tuesday = 0x2,
        Wednesday = 0x4,
        Thursday = 0x8,
        Friday = 0x10,
        Saturday = 0x20,
        Sunday = 0x40,
    }
}
