using System;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface ISelectListItem {
    }
}
