using System;

namespace Meldanix.Common.Core.ReportServices {
    public class ReportingDashboardsProvider {
    }
}
