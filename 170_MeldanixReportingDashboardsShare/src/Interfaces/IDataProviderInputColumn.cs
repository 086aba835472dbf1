using System;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IDataProviderInputColumn {
    }
}
