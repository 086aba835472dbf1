using System;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IDateTimeService {
        DateTime Today { get; set; }
        DateTime Now { get; set; }
    }
}
