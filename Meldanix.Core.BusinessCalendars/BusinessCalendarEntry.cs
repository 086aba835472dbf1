/*
 * Decodes a work period, stored as raw start and end minutes counted from the owning calendar's
 * week start, into a weekday, hour and minute for each end. Every decoded property calls
 * CalcStartAndEndTimes first. That method looks up the calendar through BusinessCalendar.FromID,
 * reads its StartDayOfWeek and caches both decoded times, so the lookup runs only until each time
 * is cached. The raw minute values are also exposed unchanged, because BusinessCalendar compares
 * them directly as positions within the week.
 */
using System;
using Meldanix.Data.Legacy;

using CSchema=FenteLor.calendarentry;


namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a work period in a calendar.</summary>
    public class BusinessCalendarEntry : CoreDataObjectContainerDataSourceBased<CSchema>
    {

        #region fields
        /// <summary>
        /// Null until the first decoded property is read; CalcStartAndEndTimes fills it together
        /// with _endTime, and nothing in this class resets it.
        /// </summary>
        private EntryTime? _startTime;
        private EntryTime? _endTime;
        /// <summary>
        /// Guards the double-checked fill of both cached times, so concurrent readers decode each
        /// time only once.
        /// </summary>
        private object _lock = new object();
        #endregion

        #region properties
        /// <summary>Gets the calendar to which this entry belongs.</summary>
        public BusinessCalendar Calendar => BusinessCalendar.FromID(DataSourceName, this.dataObject.wcalnum);

        /// <summary>Gets the starting day of week or weekday for this entry.</summary>
        public DayOfWeek StartDayOfWeek
        {
            get
            {
                CalcStartAndEndTimes();
                return _startTime.Value.dayOfWeek;
            }
        }

        /// <summary>Gets the starting hour in 24-hour format for this entry.</summary>
        public long StartHour
        {
            get
            {
                CalcStartAndEndTimes();
                return _startTime.Value.hour;
            }
        }

        /// <summary>Gets the starting minute in 24-hour format for this entry.</summary>
        public long StartMinute
        {
            get
            {
                CalcStartAndEndTimes();
                return _startTime.Value.minute;
            }
        }

        /// <summary>Gets the ending day of week or weekday for this entry.</summary>
        public DayOfWeek EndDayOfWeek
        {
            get
            {
                CalcStartAndEndTimes();
                return _endTime.Value.dayOfWeek;
            }
        }

        /// <summary>Gets the ending hour in 24-hour format for this entry.</summary>
        public long EndHour
        {
            get
            {
                CalcStartAndEndTimes();
                return _endTime.Value.hour;
            }
        }

        /// <summary>Gets the ending minute in 24-hour format for this entry.</summary>
        public long EndMinute
        {
            get
            {
                CalcStartAndEndTimes();
                return _endTime.Value.minute;
            }
        }

        /// <summary>
        /// Minutes since the start of the calendar's work week, not since midnight; for example,
        /// 3420 is day 2 of the week at 9:00.
        /// </summary>
        public long RawStartMinutes => base.dataObject.wstarttime;
        public long RawEndMinutes => base.dataObject.wendtime;

        #endregion

        #region constructors

        /// <summary>Initializes a new BusinessCalendarEntry instance.</summary>
        public BusinessCalendarEntry() : base() { }

        #endregion

        /// <summary>
        /// Decoded form of one raw minute value; for non-negative input, hour is 0 to 23 and minute
        /// is 0 to 59.
        /// </summary>
        private struct EntryTime
        {
            public DayOfWeek dayOfWeek;
            public long hour;
            public long minute;
        }

        /// <summary>
        /// Fills each cached time on first use with a check, a lock and a second check, so a reader
        /// that lost the race reuses the stored value. If the calendar's StartDayOfWeek throws
        /// InvalidOperationException because its week start code is outside 1 to 7, the time stays
        /// uncached and the exception recurs on the next read.
        /// </summary>
        private void CalcStartAndEndTimes()
        {
            if (!_startTime.HasValue)
            {
                lock (_lock)
                {
                    if (!_startTime.HasValue)
                    {
                        var startTime = new EntryTime();
                        var cal = Calendar;
                        // Counts whole days into the week; for example, 3420 / 1440 gives 2, which
                        // leaves 3420 - 2880 = 540 minutes, or 9:00.
                        var startday = dataObject.wstarttime / BusinessCalendar.MinutesPerDay;
                        // Offsets by the week start as a DayOfWeek number (Sunday 0 to Saturday
                        // 6); with a Monday start (1), day 2 becomes 3, which is Wednesday.
                        var day = startday + (int) cal.StartDayOfWeek;
                        // Folds sums above 7 back by one week; a Saturday start (6) plus 3 days
                        // gives 9, then 2, which is Tuesday. A sum of exactly 7, such as Saturday
                        // plus 1, is left to the modulo below, which maps it to Sunday.
                        if (day > 7)
                        {
                            day -= 7;
                        }
                        startTime.dayOfWeek = (DayOfWeek) (day % 7);
                        var minute = dataObject.wstarttime - startday * BusinessCalendar.MinutesPerDay;
                        startTime.hour = minute / 60;
                        startTime.minute = minute % 60;
                        _startTime = startTime;
                    }
                }
            }

            // Applies the same decoding to wendtime; the start and end checks are separate, so
            // each time is filled on its own.
            if (!_endTime.HasValue)
            {
                lock (_lock)
                {
                    if (!_endTime.HasValue)
                    {
                        var endTime = new EntryTime();
                        var cal = Calendar;
                        var endday = dataObject.wendtime / BusinessCalendar.MinutesPerDay;
                        var day = endday + (int)cal.StartDayOfWeek;
                        if (day > 7)
                        {
                            day -= 7;
                        }
                        endTime.dayOfWeek = (DayOfWeek)(day % 7);
                        var minute = dataObject.wendtime - endday * BusinessCalendar.MinutesPerDay;
                        endTime.hour = minute / 60;
                        endTime.minute = minute % 60;
                        _endTime = endTime;
                    }
                }
            }
        }
    }
}
