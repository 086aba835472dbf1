/*
 * Bits of a scheduler task's flags; None means no bit set.
 */
using System;

namespace Meldanix.Common.Core.Scheduler.Flags {
    [Flags]
    public enum SchedulerTaskFlags {
        None = 0,
        LogFailures = 0x1,
        EndProcessingImmediately = 0x2,
    }
}
