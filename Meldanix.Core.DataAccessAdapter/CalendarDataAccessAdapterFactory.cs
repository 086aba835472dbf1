/*
 * Serves business calendar data from an ICalendarContext, converting rows into calendar, entry,
 * holiday and time-off lists with the stored data source name and session. The factory builds
 * adapters either from a session or from a bare data source name, each with a created or a
 * supplied context. Adapters built from a name hold no session.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Data;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Core.BusinessCalendars.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CalendarDataAccessAdapterFactory : ICalendarDataAccessFactory
    {
        public ICalendarDataAccess Create(Session session)
        {
            return Create(session, CalendarContext.Create(session.DataSourceName));
        }

        public ICalendarDataAccess Create(Session session, ICalendarContext context)
        {
            return new CalendarDataAccessAdapter(session, context);
        }

        /// <summary>
        /// Builds a context from the name and an adapter that has no session.
        /// </summary>
        public ICalendarDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, CalendarContext.Create(dataSourceName));
        }

        public ICalendarDataAccess Create(string dataSourceName, ICalendarContext context)
        {
            return new CalendarDataAccessAdapter(dataSourceName, context);
        }
    }

    internal class CalendarDataAccessAdapter : ICalendarDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private ICalendarContext _context;

        internal CalendarDataAccessAdapter(Session session, ICalendarContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// Leaves _session null, so conversions made by this adapter get a null session.
        /// </summary>
        internal CalendarDataAccessAdapter(string dataSource, ICalendarContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        public BusinessCalendarList GetAllBusinessCalendars()
        {
            return _context.GetAllBusinessCalendars().ConvertTo<FenteLor.businesscalendar, BusinessCalendarList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Returns the user's workcalnum, or 0 when the context finds no calendar row for the user,
        /// so callers see 0 as no assigned calendar.
        /// </summary>
        public long GetCalendarIDForUser(long userid)
        {
            var usercalendar = _context.GetUserCalendar(userid);
            return (usercalendar != null) ? usercalendar.workcalnum : 0;
        }

        /// <summary>
        /// Entries and holidays are both fetched by calendar id, the same kind of value
        /// GetCalendarIDForUser returns.
        /// </summary>
        public BusinessCalendarEntryList GetCalendarEntries(long calendarID)
        {
            return _context.GetCalendarEntries(calendarID).ConvertTo<FenteLor.calendarentry, BusinessCalendarEntryList>(_dataSourceName, _session);
        }

        public BusinessHolidayList GetHolidayEntries(long calendarID)
        {
            return _context.GetHolidayEntries(calendarID).ConvertTo<FenteLor.businessholiday, BusinessHolidayList>(_dataSourceName, _session);
        }

        public UserTimeOffList GetUserTimeOffEntries(long userid)
        {
            return _context.GetUserTimeOffEntries(userid).ConvertTo<FenteLor.usertimeoff, UserTimeOffList>(_dataSourceName, _session);
        }
    }
}
