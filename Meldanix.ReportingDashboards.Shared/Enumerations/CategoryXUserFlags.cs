/*
 * A [Flags] enum whose bits combine: ADMIN is 0x1 and Share is 0x2, so both together are 3.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    [Flags]
    public enum CategoryXUserFlags {
        ADMIN = 0x1,
        Share = 2,
    }
}
