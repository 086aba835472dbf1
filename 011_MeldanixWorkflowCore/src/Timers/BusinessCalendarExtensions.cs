using System;

namespace Meldanix.Workflow.Core.Timers
{
    /// <summary>
    /// Elapsed time measured on a business calendar, for timers that run every period in business
    /// days.
    /// </summary>
    internal static class BusinessCalendarExtensions
    {
        /// <summary>
        /// The time between start and end that falls on business days; the parts of the range on
        /// other days do not count. An end before the start gives zero.
        /// </summary>
        public static TimeSpan ElapsedBusinessTime(this IBusinessCalendar calendar, DateTime start, DateTime end)
        {
            var elapsed = TimeSpan.Zero;
            for (var cursor = start; cursor < end; cursor = cursor.Date.AddDays(1))
            {
                var dayEnd = cursor.Date.AddDays(1) < end ? cursor.Date.AddDays(1) : end;
                if (calendar.IsBusinessDay(cursor.Date))
                    elapsed += dayEnd - cursor;
            }
            return elapsed;
        }
    }
}
