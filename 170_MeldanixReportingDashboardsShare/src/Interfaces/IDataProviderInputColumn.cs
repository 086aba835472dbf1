using System;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IDataProviderInputColumn {
        long DataProviderID { get; set; }
        IDataProviderInputColumn Clone();
    }
}
