using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface ISelectListItem {
    }
}
