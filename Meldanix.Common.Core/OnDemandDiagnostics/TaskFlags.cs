/*
 * Task flags; System (0x1) is the only flag, so 0 means none.
 */
using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    [Flags]
    public enum TaskFlags {
        System = 0x1,
    }
}
