using System;
using Meldanix.Types;

namespace Meldanix.Core
{
    ///<summary>
    ///Simple Date Range structure.
    ///</summary>        
    public struct DateRange : IDateRange
    {
        /// <summary>
        /// Private Datetime for the Start of date range
        /// </summary>
        private DateTime _start;
        /// <summary>
        /// Private Datatime for the end of the date range
        /// </summary>
        private DateTime _end;
        /// <summary>
        /// The minimum year we permit in dates.  This is a workaround for SQL Server, since by definition they are not necessarily the same year
        /// </summary>
        private const Int32 _minYear = 1753;

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="start">The start date for the range</param>
        /// <param name="end">The end date for the range</param>        
        public DateRange(DateTime start, DateTime end)
        {
            // Years before 1753 are moved to 1753 with the same month and day, because SQL Server
            // datetime cannot store earlier years. The end date is not adjusted.
            if (start.Year < _minYear)
            {
                start = new DateTime(_minYear, start.Month, start.Day, 0, 0, 0);
            }

            // The start always becomes midnight of its day.
            _start = start.Date.Add(_startOfDayTime);
            // The end becomes 23:59:59.997, the last time SQL Server datetime stores within a day.
            // Any time on the end day is therefore included.
            _end = end.Date.Add(_endOfDayTime);
        }

        /// <summary>
        /// Start date of the range
        /// </summary>        
        public DateTime Start { get { return _start; }}

        /// <summary>
        /// End date of the range
        /// </summary>
        public DateTime End { get { return _end; } }

        /// <summary>
        /// End of the day time for <see cref="DateTime"/>
        /// </summary>
        private static readonly TimeSpan _endOfDayTime = new TimeSpan(0, 23,  59,  59,  997);
        /// <summary>
        /// Start of the day time for <see cref="DateTime"/>
        /// </summary>
        private static readonly TimeSpan _startOfDayTime = new TimeSpan(0,  0,  0,  0,  0);
    }
}
