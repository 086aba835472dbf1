using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads business calendars, their entries and holidays, and per-user calendars and time off.
    /// </summary>
    public interface ICalendarContext
    {
        /// <summary>
        /// Returns all Business calendars for the given institution
        /// </summary>
        /// <returns></returns>
        IEnumerable<businesscalendar> GetAllBusinessCalendars();

        /// <summary>
        /// Returns the assigned calendar for the given user.
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        usercalendar GetUserCalendar(long userid);

        /// <summary>
        /// Returns a list of all Calendar Entries for the given calendar.
        /// </summary>
        /// <param name="calendarID"></param>
        /// <returns></returns>
        IEnumerable<calendarentry> GetCalendarEntries(long calendarID);

        /// <summary>
        /// Returns a list of all Business Holiday entries for the given calendar.
        /// </summary>
        /// <param name="calendarID"></param>
        /// <returns></returns>
        IEnumerable<businessholiday> GetHolidayEntries(long calendarID);

        /// <summary>
        /// Returns a list of all user time off entries for the given user.
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        IEnumerable<usertimeoff> GetUserTimeOffEntries(long userid);
    }
}
