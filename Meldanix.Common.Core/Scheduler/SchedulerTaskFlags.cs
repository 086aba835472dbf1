using System;

namespace Meldanix.Common.Core.Scheduler {
    [Flags]
    public enum SchedulerTaskFlags {
        LogFailures = 0x1,
    }
}
