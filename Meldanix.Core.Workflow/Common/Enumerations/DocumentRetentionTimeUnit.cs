namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The unit of a document retention period.
    /// </summary>
    public enum DocumentRetentionTimeUnit : long
    {
        Day = 0,
        Month = 1,
        Year = 2,
        DAYS = Day,
        MONTHS = Month,
        YEARS = Year,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CalendarDays = 3,
        CalendarMonths = 4,
        CalendarYears = 5,
    }
}
