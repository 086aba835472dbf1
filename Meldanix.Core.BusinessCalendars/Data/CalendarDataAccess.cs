/*
 * Reads business calendar data through DataAccessBase operations: all calendars, a user's calendar
 * ID, a calendar's entries and holidays, and a user's time off. Each query builds a fresh
 * DataOperation, with optional where and order clauses. The object can be created from a session
 * or from a data source name alone. Only the session form can attach a session to loaded objects,
 * because OnSessionAttach throws when no session is held.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.BusinessCalendars.Data
{
    internal class CalendarDataAccess : DataAccessBase, ICalendarDataAccess
    {
        private Session _session;
        private string _dataSourceName;

        /// <summary>
        /// Keeps the session for OnSessionAttach and takes the data source name from it.
        /// </summary>
        internal CalendarDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Leaves _session null; the factory's Create(string) overload uses this constructor.
        /// </summary>
        internal CalendarDataAccess(string dataSource) : base(dataSource)
        {
            _dataSourceName = dataSource;
        }

        public BusinessCalendarList GetAllBusinessCalendars()
        {
            DataOperation dataOperation = NewDataOperation();

            // With no where clause, every calendar row is returned.
            BusinessCalendarList businessCalendarList = dataOperation.SelectList<BusinessCalendarList>();

            return businessCalendarList;
        }

        public long GetCalendarIDForUser(long userid)
        {
            DataOperation dataOperation = NewDataOperation();

            WhereClause usernumCalendarNumClause = new WhereClause();
            usernumCalendarNumClause.Add(usercalendar.Columns.USERNUM, userid);

            usercalendar userCalendar = dataOperation.Select<usercalendar>(usernumCalendarNumClause);

            // A user with no usercalendar row gets 0 instead of a calendar ID.
            return (userCalendar != null) ? userCalendar.workcalnum : 0;
        }

        public BusinessCalendarEntryList GetCalendarEntries(long calendarID)
        {
            DataOperation dataOperation = NewDataOperation();

            WhereClause wCalNumClause = new WhereClause();
            wCalNumClause.Add(calendarentry.Columns.WCALNUM, calendarID);

            // Only entries whose WCALNUM matches the given calendar ID are returned, in no
            // explicit order.
            BusinessCalendarEntryList entryList = dataOperation.SelectList<BusinessCalendarEntryList>(wCalNumClause);

            return entryList;
        }

        public BusinessHolidayList GetHolidayEntries(long calendarID)
        {
            DataOperation dataOperation = NewDataOperation();

            WhereClause wCalNumClause = new WhereClause();
            wCalNumClause.Add(businessholiday.Columns.WCALNUM, calendarID);

            OrderClause dateOrderByClause = new OrderClause();
            // Holidays are returned newest start date first.
            dateOrderByClause.Add(businessholiday.Columns.STARTDATE, OrderType.Descending);

            BusinessHolidayList holidayEntryList = dataOperation.SelectList<BusinessHolidayList>(wCalNumClause, dateOrderByClause);

            return holidayEntryList;
        }

        public UserTimeOffList GetUserTimeOffEntries(long userid)
        {
            DataOperation dataOperation = NewDataOperation();

            WhereClause wUserNumClause = new WhereClause();
            wUserNumClause.Add(usertimeoff.Columns.USERNUM, userid);

            OrderClause dateAndTimeOrderClause = new OrderClause();
            // Sorted by start date descending, then by start time, which is added without an
            // explicit OrderType.
            dateAndTimeOrderClause.Add(usertimeoff.Columns.STARTDATE, OrderType.Descending);
            dateAndTimeOrderClause.Add(usertimeoff.Columns.WSTARTTIME);

            UserTimeOffList userTimeOffList = dataOperation.SelectList<UserTimeOffList>(wUserNumClause, dateAndTimeOrderClause);

            return userTimeOffList;
        }

        /// <summary>
        /// Gives each loaded object this instance's session; a data access built from a data source
        /// name has none and throws InvalidOperationException here.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session == null)
            {
                throw new InvalidOperationException("Failed to attach session to data object, session is null");
            }

            obj.SessionObject = _session;
        }
    }
}
