using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    [Flags]
    public enum DataProviderXUserFlags {
        READ_ACCESS = 0x1,
    }
}
