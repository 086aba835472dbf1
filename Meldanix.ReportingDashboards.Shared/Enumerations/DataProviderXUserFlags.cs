/*
 * Combinable [Flags] bits; None is 0, so HasFlag(None) is always true.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    [Flags]
    public enum DataProviderXUserFlags {
        READ_ACCESS = 0x1,
        Deleted = 2,
        EXECUTE_ONLY = 4,
        FullControl = 8,
        None = 0,
    }
}
