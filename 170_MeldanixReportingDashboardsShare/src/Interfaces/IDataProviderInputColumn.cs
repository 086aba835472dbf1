using System;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IDataProviderInputColumn {
        String ColumnID { get; }
        long DataProviderID { get; set; }
        IDataProviderInputColumn Clone();
    }
}
