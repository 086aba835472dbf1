using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum InputDataType {
        Text = 0,
        Boolean = 1,
        Currency = 2,
        Decimal = 3,
        Integer = 4,
        DateWithoutTime = 5,
        DateWithTime = 6,
        DateWithoutTime_SpecificDayAsStart = 7,
        DateWithoutTime_SpecificDayAsEnd = 8,
        RecordsetPath = 9,
        DateTimeRange = 10,
        DateRange = 11,
        String = 12,
        DateTime = 13,
        Number = 14,
        Date = 15,
        TimeRange = 16,
        Time = 17,
        StringType = 18,
        FloatingPoint = 19,
        IntegerLookup = 20,
        Unknown = 21,
        VarChar = 22,
        DateOnly = 23,
    }
}
