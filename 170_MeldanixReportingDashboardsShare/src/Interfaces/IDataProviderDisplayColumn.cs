using System;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IDataProviderDisplayColumn {
        string ColumnID { get; set; }
        object DisplayName { get; set; }
    }
}
