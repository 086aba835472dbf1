using System;

namespace Meldanix.ReportingDashboards.Shared.Providers.Data {
    public interface IRDDataRowProvider {
    }
}
