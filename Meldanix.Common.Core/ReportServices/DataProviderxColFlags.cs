using System;

namespace Meldanix.Common.Core.ReportServices {
    [Flags]
    public enum DataProviderxColFlags {
    }
}
