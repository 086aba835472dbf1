/*
 * Reads calendar data from a DatabaseContext: business calendars, a user's calendar, a calendar's
 * entries and holidays, and a user's time off. Each method runs one static query, built once for
 * the type, with the id as its only parameter. It then maps each row to its data object.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure {
  public class CalendarContext : ICalendarContext {

    DatabaseContext _context;

    internal CalendarContext(DatabaseContext context) {
      _context = context;
    }

    public static ICalendarContext Create(string dataSourceName) {
      return Create(new DatabaseContext(dataSourceName));
    }

    public static ICalendarContext Create(DatabaseContext context) {
      return new CalendarContext(context);
    }

    public IEnumerable<businesscalendar> GetAllBusinessCalendars() {
      // This query takes no parameter, so every business calendar row comes back.
      return _context.Execute(_getBusinessCalendars).Select(x => x.GetDataObject<businesscalendar>());
    }

    public usercalendar GetUserCalendar(long userid) {
      // FirstOrDefault gives null when the user has no calendar row, and the first row when
      // several match.
      return _context.Execute(_getUserCalendar, userid)
        .Select(x => x.GetDataObject<usercalendar>())
        .FirstOrDefault();
    }

    public IEnumerable<calendarentry> GetCalendarEntries(long calendarID) {
      return _context.Execute(_getCalendarEntry, calendarID).Select(x => x.GetDataObject<calendarentry>());
    }

    public IEnumerable<businessholiday> GetHolidayEntries(long calendarID) {
      // Holidays come back with the newest start date first.
      return _context.Execute(_getBusinessHoliday, calendarID).Select(x => x.GetDataObject<businessholiday>());
    }

    public IEnumerable<usertimeoff> GetUserTimeOffEntries(long userid) {
      return _context.Execute(_getUserTimeOff, userid).Select(x => x.GetDataObject<usertimeoff>());
    }

    #region Queries

    private static IQuery _getBusinessCalendars = Select.From<businesscalendar>().EndQuery;

    private static IQuery _getUserCalendar =
      Select.From<usercalendar>()
        .Where.Column(usercalendar.Columns.USERNUM).Equals.Value
      .EndQuery;

    private static IQuery _getCalendarEntry =
      Select.From<calendarentry>()
        .Where.Column(calendarentry.Columns.WCALNUM).Equals.Value
      .EndQuery;

    private static IQuery _getBusinessHoliday =
      Select.From<businessholiday>()
        .Where.Column(businessholiday.Columns.WCALNUM).Equals.Value
            .OrderDescendingBy.Column(businessholiday.Columns.STARTDATE)
      .EndQuery;

    /// <summary>
    /// Rows are ordered by start date descending, then by start time ascending within a date. Two
    /// entries on the same date with WSTARTTIME 9 and 13 come back 9 first.
    /// </summary>
    private static IQuery _getUserTimeOff =
      Select.From<usertimeoff>()
        .Where.Column(usertimeoff.Columns.USERNUM).Equals.Value
            .OrderDescendingBy.Column(usertimeoff.Columns.STARTDATE)
            .OrderAscendingBy.Column(usertimeoff.Columns.WSTARTTIME)
      .EndQuery;

    #endregion

  }
}
