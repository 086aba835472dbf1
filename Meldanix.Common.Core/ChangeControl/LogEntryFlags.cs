/*
 * Bits for a log entry; WorkflowTimer (1) and Disabling (2) can be combined.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    [Flags]
    public enum LogEntryFlags {
        WorkflowTimer = 0x1,
        Disabling = 0x2,
    }
}
