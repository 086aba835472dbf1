/*
 * Bit options combined with bitwise OR; 0x1 is the only defined bit.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    [Flags]
    public enum KeyTypeOptionFlags {
        ExternalSQLKeytype_DEPRECATED = 0x1,
    }
}
