/*
 * Bits of an execution window's flags; IsAdHoc uses the AdHoc bit, 0x8.
 */
using System;

namespace Meldanix.Common.Core.Scheduler.Flags {
    [Flags]
    public enum ExecutionWindowFlags {
        ExecutionWindowBeingDeleted = 0x1,
        StopImmediatelyAtEnd = 0x2,
        System = 0x4,
        Adhoc = 0x8,
        AdHoc = Adhoc,
        IsAdHocWindow = 0x10,
    }
}
