/*
 * Bits of a schedule's flags; AdHoc and Adhoc both alias AdHocSchedule.
 */
using System;

namespace Meldanix.Common.Core.Scheduler.Flags {
    [Flags]
    public enum ScheduleFlags {
        ScheduleBeingDeleted = 0x1,
        Enabled = 0x2,
        AdHocSchedule = 0x4,
        AdHoc = AdHocSchedule,
        Adhoc = AdHocSchedule,
    }
}
