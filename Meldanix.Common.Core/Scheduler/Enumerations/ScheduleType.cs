namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum ScheduleType {
        EveryNMinutes = 0,
        EveryNHours = 1,
        EveryNDays = 2,
        EveryNBusinessDays = 3,
        SpecificDaysOfWeek = 4,
        SpecificDaysOfMonth = 5,
        SpecificWeekDaysOfMonth = 6,
        SpecificDaysOfYear = 7,
        SpecificDate = 8,
        Annual = 9,
        Daily = 10,
        FullCalendar = 11,
        Hourly = 12,
        Minutely = 13,
        Monthly = 14,
        MonthlyDayRelative = 15,
        WeekDay = 16,
        Weekly = 17,
        /// <summary>Repeats every repeatperiod seconds (the EIS message item tasks).</summary>
        SecondInterval = 18,
        /// <summary>The message broker's name for the same repeating schedule.</summary>
        Periodic = SecondInterval,
        SpecificWeekdaysOfMonth = SpecificWeekDaysOfMonth,
    }
}
