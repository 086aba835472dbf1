using System;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IDateTimeFormatInfoService {
        object FirstDayOfWeek { get; set; }
        string DayOfWeekName(object dayOfWeek);
    }
}
