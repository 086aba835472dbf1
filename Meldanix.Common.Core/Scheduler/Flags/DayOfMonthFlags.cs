using System;

namespace Meldanix.Common.Core.Scheduler.Flags {
    [Flags]
    public enum DayOfMonthFlags {
        FebLastday,
    }
}
