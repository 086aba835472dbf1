/*
 * Bit flags for a disk group migration job; the two flags can be combined.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    [Flags]
    public enum DGMJobFlags {
        SplitCOLDFiles = 0x1,
        SplitTiffs = 0x2,
    }
}
