/*
 * Schedules an item on chosen occurrences of a weekday within a month, such as the first Monday or
 * the last Friday. Each weekday has its own flag word in the data object whose bits pick the first
 * to fifth occurrence and the last one; getDayOfWeekFlags reads that word by DayOfWeek number.
 * TryGetNextExecution walks forward day by day from a start time while tracking the weekday.
 * executesOn combines the weekday's word with _flagsForMonthsByDaysInMonth, which says which
 * occurrences each day of a 28- to 31-day month is. Validate only requires some weekday to have at
 * least one occurrence bit set.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.AdvancedAdmin.Common;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Scheduler.ScheduleTypes
{
    internal class SpecificWeekDaysOfMonth : ScheduleItem
    {
        /// <summary>
        /// Occurrence bits in a weekday's word: FirstOfMonth covers days 1 to 7, SecondOfMonth 8 to
        /// 14, ThirdOfMonth 15 to 21, FourthOfMonth 22 to 28, FifthOfMonth 29 to 31, and
        /// LastOfMonth the month's final seven days, as laid out in _flagsForMonthsByDaysInMonth.
        /// </summary>
        private const long FirstOfMonth = 1L;
        private const long SecondOfMonth = 2L;
        private const long ThirdOfMonth = 4L;
        private const long FourthOfMonth = 8L;
        private const long FifthOfMonth = 16L;
        private const long LastOfMonth = 32L;
        /// <summary>
        /// Union of the six occurrence bits; Validate ignores any bit outside it.
        /// </summary>
        private const long AnyWeekdayOfMonthMask =
            FirstOfMonth | SecondOfMonth | ThirdOfMonth | FourthOfMonth | FifthOfMonth | LastOfMonth;

        private readonly object _lock = new object();

        public SpecificWeekDaysOfMonth ( ScheduleItem item ) : base( item )
        {
        }

        /// <summary>
        /// Maps a day-of-week number, 0 for Sunday through 6 for Saturday as in DayOfWeek, to that
        /// weekday's flag word; any other number gives 0.
        /// </summary>
        private long getDayOfWeekFlags ( int dayofweek )
        {
            long flags = 0;
            switch ( dayofweek )
            {
                case 0: flags = dataObject.sundaysofmonth; break;
                case 1: flags = dataObject.mondaysofmonth; break;
                case 2: flags = dataObject.tuesdaysofmonth; break;
                case 3: flags = dataObject.wednesdaysofmonth; break;
                case 4: flags = dataObject.thursdaysofmonth; break;
                case 5: flags = dataObject.fridaysofmonth; break;
                case 6: flags = dataObject.saturdaysofmonth; break;
            }
            return flags;
        }

        internal override bool TryGetNextExecution ( DateTime startingfrom, Schedule schedule,
                                                     out DateTime nextexecution )
        {
            // Set before validating so callers get BelviZaEmptyTime.Value whenever false is
            // returned.
            nextexecution = BelviZaEmptyTime.Value;
            bool valid = Validate( schedule );
            if ( valid )
            {
                var monthindex = startingfrom.Month - 1;
                var dayindex = startingfrom.Day - 1;
                var startmonthindex = monthindex;
                var startdayindex = dayindex;
                var daystonextday = 0;
                var year = startingfrom.Year;
                // Weekday of the start day. It is advanced with every day scanned and wraps from 6
                // to 0, so it stays the weekday of the candidate day across month and year
                // boundaries.
                var dayofweekindex = ( int )startingfrom.DayOfWeek;
                var foundit = false;
                do
                {
                    // Month length is the key into _flagsForMonthsByDaysInMonth, so February must
                    // become 29 in leap years for the fifth-occurrence and last-week bits to fall
                    // on the right days.
                    var daysinmonth = _daysInMonthCollection[startmonthindex];
                    if ( startmonthindex == 1 && IsLeapYear( year ) )
                    {
                        daysinmonth += 1;
                    }

                    for ( var day = startdayindex; day < daysinmonth; ++day )
                    {
                        if ( executesOn( dayofweekindex, day, daysinmonth ) )
                        {
                            // is there are deal that says that an execution weekday that occurs on the
                            // current day, still in the current month is just before
                            // the current datetime, beyond the task's execution time?
                            // if so, we'll catch it on the next iteration
                            if ( ( daystonextday > 0 ) ||
                                 ( startingfrom.TimeOfDay <= dataObject.executeat.TimeOfDay ) )
                            {
                                foundit = true;
                                break;
                            }
                        }
                        // Counter and weekday advance after every day not chosen, including a
                        // matching start day that was passed over, so both stay aligned with day.
                        ++daystonextday;
                        ++dayofweekindex;
                        dayofweekindex %= 7;
                    }

                    // Later months start from the 1st; the month wraps from December to January,
                    // which is the only place year advances.
                    startdayindex = 0;
                    ++startmonthindex;
                    startmonthindex %= 12;
                    if ( startmonthindex == 0 )
                    {
                        ++year;
                        // Scans the rest of the start year and the next two full years, then
                        // throws; the message shows daysofmonth1 and daysofmonth2.
                        if ( year > startingfrom.Year + 2)
                        {
                            throw new ApplicationException(
                                                            string.Format(
                                                                           "Schedule Item {0}: error finding next execution day (0x{1:x} 0x{2:x})",
                                                                           this,
                                                                           dataObject.daysofmonth1,
                                                                           dataObject.daysofmonth2 ) );
                        }
                    }
                } while ( !foundit );

                // Start date at midnight plus the days counted plus the execute-at time. Example:
                // starting on the 1st of a 31-day month that falls on a Wednesday, with the Friday
                // word set to FirstOfMonth, the Friday on the 3rd reads index 2 (FirstOfMonth) and
                // matches, so daystonextday is 2.
                nextexecution = startingfrom.Date;
                if ( daystonextday > 0 )
                {
                    nextexecution = nextexecution + new TimeSpan( daystonextday, 0, 0, 0 );
                }

                nextexecution = nextexecution + dataObject.executeat.TimeOfDay;
            }
            return valid;
        }

        /// <summary>
        /// Returns true as soon as any weekday word is positive and shares a bit with the six
        /// occurrence bits; zero or negative words are skipped. Otherwise it logs an error and
        /// returns false. The schedule argument is not read.
        /// </summary>
        protected override bool Validate ( Schedule schedule )
        {
            bool atleastonedayanyweek = false;
            for ( int dayofweekindex = 0; dayofweekindex < 7; ++dayofweekindex )
            {
                long flags = getDayOfWeekFlags( dayofweekindex );
                if ( flags <= 0 )
                {
                    continue;
                }

                if ( ( flags & AnyWeekdayOfMonthMask ) != 0 )
                {
                    atleastonedayanyweek = true;
                    break;
                }
            }
            if ( !atleastonedayanyweek )
            {
                Utilities.Log( LogLevel.Error,
                               "Schedule Item {0} : missing or invalid execution weekdays of month",
                               this );
            }
            return atleastonedayanyweek;
        }

        /// <summary>
        /// Takes the occurrence bits for this day in a month of this length and tests them against
        /// the weekday's word; a zero or negative word never matches. Example: a Monday word of
        /// FirstOfMonth | LastOfMonth and a Monday on the 27th of a 31-day month read index 26,
        /// FourthOfMonth | LastOfMonth, and match through LastOfMonth.
        /// </summary>
        private bool executesOn ( int dayofweekindex, int dayofmonthindex, int daysinmonth )
        {
            bool executes = false;
            var dayofweekflags = getDayOfWeekFlags( dayofweekindex );
            if ( dayofweekflags > 0 )
            {
                var monthflags = _flagsForMonthsByDaysInMonth[daysinmonth][dayofmonthindex];
                executes = ( ( dayofweekflags & monthflags ) > 0 );
            }
            return executes;
        }

        /// <summary>
        /// Keyed by month length, 28 to 31. Each array has one entry per day, indexed by day minus
        /// one, giving that day's occurrence within the month plus LastOfMonth for its final seven
        /// days. Example: in a 30-day month, index 22 (the 23rd) is FourthOfMonth only, while index
        /// 23 (the 24th) is FourthOfMonth | LastOfMonth. A month length not among the keys makes
        /// the lookup in executesOn throw.
        /// </summary>
        internal static readonly Dictionary<long, long[]> _flagsForMonthsByDaysInMonth =
            new Dictionary<long, long[]>
            {
                {
                    28,
                    new long[]
                    {
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth
                    }
                },
                {
                    29,
                    new long[]
                    {
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        FourthOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FifthOfMonth | LastOfMonth
                    }
                },
                {
                    30,
                    new long[]
                    {
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        FourthOfMonth,
                        FourthOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FifthOfMonth | LastOfMonth,
                        FifthOfMonth | LastOfMonth
                    }
                },
                {
                    31,
                    new long[]
                    {
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        FirstOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        SecondOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        ThirdOfMonth,
                        FourthOfMonth,
                        FourthOfMonth,
                        FourthOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FourthOfMonth | LastOfMonth,
                        FifthOfMonth | LastOfMonth,
                        FifthOfMonth | LastOfMonth,
                        FifthOfMonth | LastOfMonth
                    }
                }
            };
    }
}
