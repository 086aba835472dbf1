using System;

namespace Meldanix.Common.Core.ChangeControl {
    [Flags]
    public enum LogicalOperatorFlags {
        All = 0x1,
    }
}
