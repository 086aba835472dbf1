/*
 * Supplies the first day of the week and names for days.
 */
using System;
using System.Globalization;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IDateTimeFormatInfoService {
        DayOfWeek FirstDayOfWeek { get; }
        string DayOfWeekName(DayOfWeek dayOfWeek);
    }
}
