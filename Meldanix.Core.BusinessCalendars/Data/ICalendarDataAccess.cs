/*
 * Reads business calendars, their entries and holidays by calendar ID, plus a user's calendar ID
 * and time off.
 */
namespace Meldanix.Core.BusinessCalendars.Data
{
    public interface ICalendarDataAccess
    {
        BusinessCalendarList GetAllBusinessCalendars();
        long GetCalendarIDForUser(long userid);
        BusinessCalendarEntryList GetCalendarEntries(long calendarID);
        BusinessHolidayList GetHolidayEntries(long calendarID);
        UserTimeOffList GetUserTimeOffEntries(long userid);
    }
}
