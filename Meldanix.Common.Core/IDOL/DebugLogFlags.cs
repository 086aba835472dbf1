/*
 * A single bit flag, dtsLogTime, that can combine with other flags.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum DebugLogFlags {
        dtsLogTime = 0x1,
    }
}
