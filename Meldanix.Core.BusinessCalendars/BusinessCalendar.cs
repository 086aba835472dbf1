using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.BusinessCalendars.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a calendar containing work periods.</summary>
    public class BusinessCalendar : CoreDataObjectContainerDataSourceBased<businesscalendar>, IBusinessCalendar
    {
        #region fields

        /// <summary>
        /// 1440 minutes per day and 10080 per week; raw entry times are counted in minutes from the
        /// start of the work week.
        /// </summary>
        internal const long MinutesPerDay = 60 * 24;
        internal const long MinutesPerWeek = MinutesPerDay * 7;
        private readonly object _lock = new object();

        private BusinessHolidayList _holidayList;
        private BusinessCalendarEntryList _calendarEntryList;
        private Dictionary<DayOfWeek, bool> _workingDaysOfWeek;
        private Dictionary<DayOfWeek, TimeSpan> _workingTimePerDay;
        private bool _initializedWorkingDays;

        #endregion

        #region properties

        /// <summary>Gets the ID of the calendar.</summary>
        public long ID => base.dataObject.wcalnum;

        /// <summary>Gets the name of the calendar.</summary>
        public string Name => dataObject.wcalname;

        /// <summary>Gets whether the calendar has work periods.</summary>
        public bool HasWorkPeriods => EnumerableUtils.HasItems(CalendarEntries);

        private long InstitutionID => base.dataObject.institution;

        /// <summary>
        /// Maps the stored work week start day, 1 = Monday through 7 = Sunday, to DayOfWeek. Any
        /// other value throws InvalidOperationException.
        /// </summary>
        internal DayOfWeek StartDayOfWeek
        {
            get
            {
                switch (base.dataObject.workweekstartday)
                {
                    case 1L:
                        return System.DayOfWeek.Monday;
                    case 2L:
                        return System.DayOfWeek.Tuesday;
                    case 3L:
                        return System.DayOfWeek.Wednesday;
                    case 4L:
                        return System.DayOfWeek.Thursday;
                    case 5L:
                        return System.DayOfWeek.Friday;
                    case 6L:
                        return System.DayOfWeek.Saturday;
                    case 7L:
                        return System.DayOfWeek.Sunday;

                    default:
                        break;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Loaded once, on first use, with double-checked locking; Refresh clears it so the next
        /// read loads it again.
        /// </summary>
        private BusinessHolidayList Holidays
        {
            get
            {
                if (_holidayList == null)
                {
                    lock (_lock)
                    {
                        if (_holidayList == null)
                        {
                            ICalendarDataAccess uds = CalendarDataAccessRegistry
										      .Instance.GetService().Create(DataSourceName);
                            _holidayList = uds.GetHolidayEntries(ID);
                        }
                    }
                }
                return _holidayList;
            }
        }

        private BusinessCalendarEntryList CalendarEntries
        {
            get
            {
                if (_calendarEntryList == null)
                {
                    lock (_lock)
                    {
                        if (_calendarEntryList == null)
                        {
                            ICalendarDataAccess uds = CalendarDataAccessRegistry
							      .Instance.GetService().Create(DataSourceName);
                            _calendarEntryList = uds.GetCalendarEntries(ID);
                        }
                    }
                }
                return _calendarEntryList;
            }
        }
        #endregion
        #region constructors

        /// <summary>Initializes a new BusinessCalendar instance.</summary>
        public BusinessCalendar() : base() { }

        #endregion

        #region static methods

        /// <summary>Returns the business calendar with the specified ID.</summary>
        public static BusinessCalendar FromID(string dataSourceName, long id)
        {
            return DataSourceCache.GetAllBusinessCalendars(dataSourceName).Find(id);
        }

        /// <summary>Returns the list of business calendars associated to this OnBase data source.</summary>
        public static BusinessCalendarList GetBusinessCalendars(string dataSourceName)
        {
            return DataSourceCache.GetAllBusinessCalendars(dataSourceName);
        }

        /// <summary>Returns the list of business calendars associated to this OnBase data source and the specified institution.</summary>
        public static BusinessCalendarList GetBusinessCalendars(string dataSourceName, long institutionID)
        {
            var calendars = DataSourceCache.GetAllBusinessCalendars(dataSourceName);
            // An institution ID of 0 returns every calendar, unfiltered.
            if (institutionID == 0)
                return calendars;

            var result = new BusinessCalendarList();
            foreach (var c in calendars)
            {
                if (c.InstitutionID == institutionID)
                    result.Add(c);
            }

            return result;
        }

        #endregion

        #region public methods

        /// <summary>
        /// A weekday counts as working when any work period starts on it. It is not checked against
        /// holidays here.
        /// </summary>
        private bool IsWorkingDay(DateTime date)
        {
            if (!_initializedWorkingDays)
                InitializeWorkingDays();

            return _workingDaysOfWeek.ContainsKey(date.DayOfWeek);
        }

        /// <summary>
        /// Only holidays whose start and end both fall exactly at midnight count here, and they
        /// match whole dates from the start date through the end date inclusive. Partial-day
        /// holidays are ignored.
        /// </summary>
        private bool IsHoliday(DateTime date)
        {
            bool isHoliday = false;
            foreach (BusinessHoliday h in Holidays)
            {
                DateTime start = h.StartDateTime;
                DateTime end = h.EndDateTime;
                if (start.Hour == 0 && start.Minute == 0 && end.Hour == 0 && end.Minute == 0)
                {
                    if (date.Date >= start && date.Date <= end)
                    {
                        isHoliday = true;
                        break;
                    }
                }
            }
            return isHoliday;
        }

        /// <summary>Returns true if the specified date is a weekday and not a holiday.</summary>
        /// <param name="date">The date and/or time to check.</param>
        public bool IsBusinessDay(DateTime date)
        {
            return IsWorkingDay(date) && !IsHoliday(date);
        }

        /// <summary>Gets the date of the end of the last work period on the business day before the specified date.
        /// <remarks>Primarily used to get next due/escalation/etc. dates, in order to maintain consistency with assume the end of a work day when only providing the date</remarks></summary>
        public DateTime GetEndOfBusinessDayBefore(DateTime date)
        {
            // first we have to determine a working day as a basis for calculation
            var workingDay = DateBeforeBusinessDays(date, 1);
            var endTimes = from d in this.CalendarEntries
                           where d.EndDayOfWeek == workingDay.DayOfWeek
                           let startOfDay = new DateTime(workingDay.Year, workingDay.Month, workingDay.Day, OnBaseUtility.ConvertToInt32(d.EndHour), OnBaseUtility.ConvertToInt32(d.EndMinute), 0)
                           orderby startOfDay descending
                           select startOfDay;
            if (!endTimes.Any())
                return workingDay;

            return endTimes.First();
        }
        /// <summary>Gets the number of business days that elapse between the specified date/time values, including the days of the specified date/time values.</summary>
        public int GetBusinessDaysCountIncludingStartDay(DateTime startDateTime, DateTime endDateTime)
        {
            return GetBusinessDaysCountImpl(startDateTime, endDateTime, true);
        }

        /// <summary>Gets the number of business days that elapse between the specified date/time values, including the day of the end datetime, excluding the day of the start datetime.</summary>
        public int GetBusinessDaysCountExcludingStartDay(DateTime startDateTime, DateTime endDateTime)
        {
            return GetBusinessDaysCountImpl(startDateTime, endDateTime, false);
        }

        /// <summary>
        /// Steps one day at a time while keeping the start time of day. So an end earlier in the
        /// day than the start excludes the end date. For example, a start of Mon 10:00 and an end
        /// of Tue 09:00 checks only Monday.
        /// </summary>
        private int GetBusinessDaysCountImpl(DateTime startDateTime, DateTime endDateTime, bool includeStartDay)
        {
            // A reversed range throws, but an equal start and end is allowed.
            if (endDateTime < startDateTime)
                throw new System.ArgumentException(String.Format("End date [{0}] is before start date [{1}]", endDateTime, startDateTime));

            var businessDays = 0;
            var dt = startDateTime;
            if (!includeStartDay)
                dt = startDateTime.AddDays(1);

            while (dt <= endDateTime) // include the day of the end time
            {
                if (IsBusinessDay(dt))
                    businessDays++;

                dt = dt.AddDays(1); // increment by day
            }

            return businessDays;
        }

        /// <summary>Gets the number of non-business days that elapse between the two date/time values, including the days of said date/time values.</summary>
        public int GetNonBusinessDaysCount(DateTime startdatetime, DateTime enddatetime)
        {
            if (enddatetime < startdatetime)
                throw new System.ArgumentException("enddatetime [" + enddatetime.ToString() + "] is before startdatetime [" + startdatetime.ToString() + "]");

            int nonBusinessDays = 0;
            // Starts the day after the start date, so the start day is never counted even when it
            // is not a business day.
            for (DateTime dt = startdatetime.AddDays(1); dt <= enddatetime; dt = dt.AddDays(1))
            {
                // ignore the start date; because we only care if times have elapsed in-day
                if (!IsBusinessDay(dt))
                    nonBusinessDays++;
            }
            return nonBusinessDays;
        }

        /// <summary>Gets the amount of time that has elapsed during the specified date range.</summary>
        /// <remarks>This method does not consider whether time periods actually elapse during business hours.</remarks>
        public TimeSpan ElapsedBusinessTime(DateTime startdatetime, DateTime enddatetime)
        {
            if (enddatetime < startdatetime)
                throw new System.ArgumentException("enddatetime [" + enddatetime.ToString() + "] is before startdatetime [" + startdatetime.ToString() + "]");

            // Removes 24 hours for each non-business day after the start date. For example, Fri
            // 12:00 to Mon 12:00 with a free weekend gives 72h - 48h = 24h.
            TimeSpan elapsed = enddatetime - startdatetime;
            if (startdatetime.Date != enddatetime.Date)
            { // If the start and end datetime's aren't the same date, subtract the number of non-business days from the elapsed time.
                int nonBusinessDays = GetNonBusinessDaysCount(startdatetime, enddatetime);
                if (nonBusinessDays > 0)
                    elapsed = elapsed.Subtract(new TimeSpan(nonBusinessDays, 0, 0, 0));
            }
            return elapsed;
        }

        /// <summary>Gets the amount of time that has elapsed during work periods defined by this calendar during the specified date range.</summary>
        /// <remarks>This method may need optimization in scenarios where differences in date times are very large.</remarks>
        public TimeSpan ElapsedBusinessTimeRespectingCalendar(DateTime startdatetime, DateTime enddatetime)
        {
            if (enddatetime < startdatetime)
                throw new System.ArgumentException("enddatetime [" + enddatetime.ToString() + "] is before startdatetime [" + startdatetime.ToString() + "]");

            // Initialization must run before _workingTimePerDay is read for the days in between.
            if (!_initializedWorkingDays)
                InitializeWorkingDays();

            // On a single date, business time is the time passed at the end minus the time passed
            // at the start.
            if (startdatetime.Date == enddatetime.Date)
                return BusinessTimePassedInDay(enddatetime) - BusinessTimePassedInDay(startdatetime);
            else
            {
                TimeSpan elapsed = BusinessTimeLeftInDay(startdatetime);
                var to = enddatetime.AddDays(-1);
                DateTime dt = startdatetime.AddDays(1);
                while (dt.Date <= to.Date)
                {
                    if (IsBusinessDay(dt))
                        elapsed = elapsed.Add(_workingTimePerDay[dt.DayOfWeek]);
                    dt = dt.AddDays(1);
                }

                elapsed = elapsed.Add(BusinessTimePassedInDay(enddatetime));
                return elapsed;
            }
        }

        /// <summary>
        /// Sums the work time from the given moment to the end of the day, or to the period's end,
        /// over every period that touches this weekday. Holidays and non-working days give zero.
        /// </summary>
        private TimeSpan BusinessTimeLeftInDay(DateTime date)
        {
            TimeSpan timeLeft = new TimeSpan(); //default value for< no WorkTime on startday

            if (IsBusinessDay(date))
            {
                foreach (var e in GetShiftsForDate(date))
                {
                    if (e.StartDayOfWeek == date.DayOfWeek)
                    {
                        if (e.EndDayOfWeek == date.DayOfWeek)
                        {
                            if (e.EndHour > date.Hour || (e.EndHour == date.Hour && e.EndMinute > date.Minute))
                            { //end after BeginDay
                                if (e.StartHour < date.Hour || (e.StartHour == date.Hour && e.StartMinute < date.Minute))
                                { // start before BeginDay
                                    timeLeft = timeLeft.Add(new TimeSpan((int)e.EndHour, (int)e.EndMinute, 0) - date.TimeOfDay);
                                }
                                else
                                {
                                    timeLeft = timeLeft.Add(TimeSpan.FromMinutes(e.RawEndMinutes - e.RawStartMinutes));
                                }
                            }
                        }
                        else
                        {
                            // A period that continues into the next day counts up to midnight
                            // only.
                            if (e.StartHour < date.Hour || (e.StartHour == date.Hour && e.StartMinute < date.Minute))
                            {
                                timeLeft = timeLeft.Add(TimeSpan.FromMinutes((double)MinutesPerDay - date.TimeOfDay.TotalMinutes));
                            }
                            else
                                timeLeft = timeLeft.Add(TimeSpan.FromMinutes(MinutesPerDay - new TimeSpan((int)e.StartHour, (int)e.StartMinute, 0).TotalMinutes));
                        }
                    }
                    else
                    {
                        // A period that began on an earlier day and ends today adds the time from
                        // now until its end.
                        if (e.EndHour > date.Hour || (e.EndHour == date.Hour && e.EndMinute > date.Minute))
                        {
                            timeLeft = timeLeft.Add(new TimeSpan((int)e.EndHour, (int)e.EndMinute, 0) - date.TimeOfDay);
                        }
                    }
                }
            }
            return timeLeft;
        }

        /// <summary>
        /// Sums the work time from midnight up to the given moment over the periods that touch this
        /// weekday. It mirrors BusinessTimeLeftInDay.
        /// </summary>
        private TimeSpan BusinessTimePassedInDay(DateTime date)
        {
            TimeSpan timePassed = new TimeSpan();
            if (IsBusinessDay(date))
            {
                foreach (var e in GetShiftsForDate(date))
                {
                    if (e.EndDayOfWeek == date.DayOfWeek)
                    {
                        if (e.StartDayOfWeek == date.DayOfWeek)
                        {
                            if (e.StartHour < date.Hour || (e.StartHour == date.Hour && e.StartMinute < date.Minute))
                            {
                                if (e.EndHour < date.Hour || (e.EndHour == date.Hour && e.EndMinute < date.Minute))
                                {
                                    timePassed = timePassed.Add(TimeSpan.FromMinutes(e.RawEndMinutes - e.RawStartMinutes));

                                }
                                else
                                {

                                    timePassed = timePassed.Add(date.TimeOfDay - new TimeSpan((int)e.StartHour, (int)e.StartMinute, 0));
                                }
                            }
                        }
                        else
                        {
                            // A period that started on an earlier day counts from midnight.
                            if (e.EndHour < date.Hour || (e.EndHour == date.Hour && e.EndMinute < date.Minute))
                            {
                                timePassed = timePassed.Add(new TimeSpan((int)e.EndHour, (int)e.EndMinute, 0));
                            }
                            else
                                timePassed = timePassed.Add(date.TimeOfDay);
                        }
                    }
                    else
                    {
                        if (e.StartHour < date.Hour || (e.StartHour == date.Hour && e.StartMinute < date.Minute))
                        {
                            timePassed = timePassed.Add(date.TimeOfDay - new TimeSpan((int)e.StartHour, (int)e.StartMinute, 0));
                        }
                    }
                }
            }
            return timePassed;
        }

        /// <summary>
        /// Selects periods that start or end on the date's weekday; a period spanning several days
        /// is not returned for the days in the middle.
        /// </summary>
        private IEnumerable<BusinessCalendarEntry> GetShiftsForDate(DateTime date)
        {
            foreach (var e in this.CalendarEntries)
            {
                if (date.DayOfWeek == e.StartDayOfWeek || date.DayOfWeek == e.EndDayOfWeek)
                    yield return e;
            }
        }

        /// <summary>Gets the date calculated by increasing the specified date by the specified number of weekdays.</summary>
        public DateTime DateAfterBusinessDays(DateTime startdatetime, long daysAfter)
        {
            return DateBeforeOrAfterBusinessDays(startdatetime, daysAfter, true);
        }

        /// <summary>Gets the date calculated by decreasing the specified date by the specified number of weekdays.</summary>
        public DateTime DateBeforeBusinessDays(DateTime enddatetime, long daysBefore)
        {
            return DateBeforeOrAfterBusinessDays(enddatetime, daysBefore, false);
        }

        /// <summary>Gets the date and time of the previous business day based on the current business date.</summary>
        public DateTime DateOfPreviousBusinessDay(DateTime datetime)
        {
            return dateOfPreviousOrNextBusinessDay(datetime, false);
        }

        /// <summary>Gets the date and time of the next business day based on the current business date.</summary>
        public DateTime DateOfNextBusinessDay(DateTime datetime)
        {
            return dateOfPreviousOrNextBusinessDay(datetime, true);
        }

        /// <summary>Gets a date calculated by adding the specified number of business days to the specified date.</summary>
        /// <remarks>If the specified no. of business days is less than 0, the date will be moved back instead.</remarks>
        public DateTime AddBusinessDays(DateTime startdatetime, long busDays)
        {
            long busDaysCounted = 0;
            DateTime currdt = startdatetime;
            double operationDays = busDays > 0 ? 1 : -1;

            if (busDays == 0)
                return startdatetime;

            if (!this.HasWorkPeriods)
                throw new InvalidOperationException(String.Format("Calendar {0} '{1}' has no configured work periods", this.ID, this.Name));

            while (busDaysCounted < Math.Abs(busDays))
            {
                currdt = currdt.AddDays(operationDays);//check each day and count it if its a work day
                if (IsBusinessDay(currdt)) //no holidays
                    busDaysCounted++;
            }
            return currdt;
        }
        #endregion

        #region internal methods
        /// <summary>Forces the calendar to reclaim its work periods.</summary>
        /// <remarks>This method is primarily useful when using lazy loading objects, where there's a guarantee that an object's been lazily loaded.
        /// For example, if you get an item from the cache that has lazily loaded values on it, but those values got cleared after the cached item has been aged-out, then when you call the method for which you need a lazily loaded object, 
        /// it will immediately attempts to use the aged-out values.  So, you should call Refresh on the Business Calendar right beforehand, if you expect the life of the Business Calendar lazily loaded values to be long.</remarks>

        internal void Refresh()
        {
            _holidayList = null;
            _calendarEntryList = null;
            _initializedWorkingDays = false;
        }

        #endregion

        #region private/internal static methods/properties/fields

        /// <summary>
        /// Converts the moment to minutes from the start of the work week, the same scale as
        /// RawStartMinutes and RawEndMinutes. For example, with a Monday start, Tuesday 09:30 gives
        /// 1440 + 570 = 2010.
        /// </summary>
        internal bool TimeIsOnShift(DateTime datetimetocheck)
        {
            long startDayDiff = datetimetocheck.DayOfWeek - this.StartDayOfWeek; //get number of days from start day until current day
            if (startDayDiff < 0)
                startDayDiff += 7; //if value goes negative because of boundary condition under week start day start, cycle it around

            //get time of day as minutes... modeled from SwigMgd.wtime2minute
            long dateTimeToCheckInMinutes = startDayDiff * BusinessCalendar.MinutesPerDay + datetimetocheck.Hour * 60 + datetimetocheck.Minute;
            bool onShift = false;
            foreach (var e in CalendarEntries)
            {
                // When the end is before the start, the period wraps past the end of the week. The
                // moment is on shift if it is at or after the start, or before the end.
                if (e.RawEndMinutes < e.RawStartMinutes) //spans a day break or more, likely through weekend
                {
                    if (dateTimeToCheckInMinutes >= e.RawStartMinutes)
                    {
                        onShift = true;
                        break;
                    }
                    if (!(dateTimeToCheckInMinutes >= e.RawEndMinutes)) // not on 'second side and on shift'
                    {
                        onShift = true;
                        break;
                    }
                    continue;
                }

                if (dateTimeToCheckInMinutes >= e.RawStartMinutes && dateTimeToCheckInMinutes < e.RawEndMinutes)
                {
                    onShift = true;
                    break;
                }
            }
            return onShift;

        }

        /// <summary>
        /// Rebuilds the working weekdays and the per-weekday working time. The flag is set only
        /// after both are complete.
        /// </summary>
        private void InitializeWorkingDays()
        {
            lock (_lock)
            {
                _initializedWorkingDays = false;
                _workingDaysOfWeek = new Dictionary<DayOfWeek, bool>();

                InitializeTimePerDay();
                foreach (var p in this.CalendarEntries)
                {
                    if (p.StartDayOfWeek == p.EndDayOfWeek)
                    {
                        TimeSpan time;
                        if (_workingTimePerDay.TryGetValue(p.StartDayOfWeek, out time))
                        {
                            time = time.Add(TimeSpan.FromMinutes(p.RawEndMinutes - p.RawStartMinutes));
                            _workingTimePerDay.Remove(p.StartDayOfWeek);
                            _workingTimePerDay.Add(p.StartDayOfWeek, time);
                        }
                    }
                    else
                    {
                        TimeSpan time;
                        if (_workingTimePerDay.TryGetValue(p.StartDayOfWeek, out time))
                        {
                            // A period spanning days adds the time from its start to midnight on
                            // the start weekday, and from midnight to its end on the end weekday.
                            // Days in between get nothing.
                            time = time.Add(TimeSpan.FromMinutes(BusinessCalendar.MinutesPerDay - new TimeSpan((int)p.StartHour, (int)p.StartMinute, 0).TotalMinutes));
                            _workingTimePerDay.Remove(p.StartDayOfWeek);
                            _workingTimePerDay.Add(p.StartDayOfWeek, time);
                        }
                        if (_workingTimePerDay.TryGetValue(p.EndDayOfWeek, out time))
                        {
                            time = time.Add(TimeSpan.FromMinutes(new TimeSpan((int)p.EndHour, (int)p.EndMinute, 0).TotalMinutes));
                            _workingTimePerDay.Remove(p.EndDayOfWeek);
                            _workingTimePerDay.Add(p.EndDayOfWeek, time);
                        }
                    }

                    if (!_workingDaysOfWeek.ContainsKey(p.StartDayOfWeek))
                        _workingDaysOfWeek.Add(p.StartDayOfWeek, true);

                    if (p.EndDayOfWeek != p.StartDayOfWeek && !_workingDaysOfWeek.ContainsKey(p.StartDayOfWeek))
                    { // when the start and end day of week don't match, the shift either falls at the weekend boundary or on another day, either way it's safe to ignore
                        _workingDaysOfWeek.Add(p.StartDayOfWeek, true);
                    }

                    if (_workingDaysOfWeek.Count == 7)
                        break;
                }

                _initializedWorkingDays = true;
            }
        }

        private void InitializeTimePerDay()
        {
            this._workingTimePerDay = new Dictionary<DayOfWeek, TimeSpan>();
            this._workingTimePerDay.Add(System.DayOfWeek.Sunday, new TimeSpan());
            this._workingTimePerDay.Add(System.DayOfWeek.Monday, new TimeSpan());
            this._workingTimePerDay.Add(System.DayOfWeek.Tuesday, new TimeSpan());
            this._workingTimePerDay.Add(System.DayOfWeek.Wednesday, new TimeSpan());
            this._workingTimePerDay.Add(System.DayOfWeek.Thursday, new TimeSpan());
            this._workingTimePerDay.Add(System.DayOfWeek.Friday, new TimeSpan());
            this._workingTimePerDay.Add(System.DayOfWeek.Saturday, new TimeSpan());
        }

        private DateTime DateBeforeOrAfterBusinessDays(DateTime datetime, long businessdays, bool after)
        {
            // The count must be greater than zero, and a calendar with no work periods throws
            // instead of looping forever.
            Guard.VerifyArgumentGreaterThanZero(businessdays, "businessdays");
            if (!this.HasWorkPeriods)
                throw new InvalidOperationException(String.Format("Calendar {0} '{1}' has no configured work periods", this.ID, this.Name));

            long busdays = 0;
            DateTime retval = datetime;
            while (busdays < businessdays)
            {
                retval = retval.AddDays(after ? 1 : -1);
                if (IsBusinessDay(retval))
                    busdays++;
            }

            return retval;
        }

        /// <summary>
        /// Returns the date itself when it is already a business day, and otherwise moves one day
        /// at a time in the chosen direction.
        /// </summary>
        private DateTime dateOfPreviousOrNextBusinessDay(DateTime datetime, bool next)
        {
            if (!this.HasWorkPeriods)
                throw new InvalidOperationException(String.Format("Calendar {0} '{1}' has no configured work periods", this.ID, this.Name));

            DateTime retval = datetime;
            while (!IsBusinessDay(retval))
                retval = retval.AddDays(next ? 1 : -1);

            return retval;
        }
        #endregion
    }
}
