/*
 * Schedules an item on chosen calendar days of the year. Each month holds two flag words in the
 * data object: days 1 to 16 in the first word and days 17 to 31 in the second, plus a separate
 * last-day-of-February marker kept in febdays2. SetFlagsForDateFromDateTime ORs days into these
 * words, and Validate requires that no word is negative and at least one day is set.
 * TryGetNextExecution walks forward day by day from a start time to the first flagged day and adds
 * the execute-at time of day. GetExecutionDates turns the flags back into dates, and these three
 * read a month's words through getDayOfMonthFlagsForMonth.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.AdvancedAdmin.Common;
using FenteLor;
using Microsoft.Extensions.Logging;
using static Meldanix.Common.FlagUtility;
using static Meldanix.Common.Core.Scheduler.Flags.DayOfMonthFlags;

namespace Meldanix.Core.Scheduler.ScheduleTypes
{
    internal class SpecificDaysOfYear : ScheduleItem
    {
        /// <summary>
        /// Marker ORed into febdays2 by SetFlagsForDateFromDateTime when setlastdayoffeb is true;
        /// Validate accepts it on its own as a February execution day without looking at any single
        /// day's bit.
        /// </summary>
        private const long LastDayOfMonthFlag = 32768L;

        /// <summary>
        /// Flag value for each day of the month, indexed by day minus one, so index 0 is the 1st
        /// and index 30 the 31st. Entries 0 to 15 are always tested against a month's first word
        /// and entries 16 to 30 against its second, so a value only has meaning together with the
        /// word it is tested against.
        /// </summary>
        internal static readonly DayOfMonthFlags[] _dayOfMonthAsFlagValueCollection =
            {
                oneOfMonth,
                secondOfMonth,
                thirdOfMonth,
                fourthOfMonth,
                fifthOfMonth,
                sixthOfMonth,
                seventhOfMonth,
                eigthOfMonth,
                ninthOfMonth,
                tenthOfMonth,
                eleventhOfMonth,
                twelfthOfMonth,
                thirteenthOfMonth,
                fourteenthOfMonth,
                fifteenthOfMonth,
                sixteenthOfMonth,
                seventeenthOfMonth,
                eighteenthOfMonth,
                nineteenthOfMonth,
                twentiethOfMonth,
                twentyfirstOfMonth,
                twentysecondOfMonth,
                twentythirdOfMonth,
                twentyfourthOfMonth,
                twentyfifthOfMonth,
                twentysixthOfMonth,
                twentyseventhOfMonth,
                twentyeighthOfMonth,
                twentyninthOfMonth,
                thirtyOfMonth,
                thirtyfirstOfMonth
            };

        private readonly object _lock = new object();

        /// <summary>
        /// Both constructors only hand their argument to ScheduleItem; the flags and execute-at
        /// time are read later through DataObject.
        /// </summary>
        public SpecificDaysOfYear ( scheduleitem dataobject ) : base( dataobject )
        {
        }

        public SpecificDaysOfYear ( ScheduleItem item ) : base( item )
        {
        }

        /// <summary>
        /// Walks forward one day at a time from startingfrom until a flagged day is found, then
        /// adds the execute-at time of day. Returns false and leaves nextexecution at
        /// BelviZaEmptyTime.Value when Validate rejects the flags.
        /// </summary>
        internal override bool TryGetNextExecution ( DateTime startingfrom, Schedule schedule,
                                                     out DateTime nextexecution )
        {
            // Set before validating so the out value is defined even when false is returned.
            nextexecution = BelviZaEmptyTime.Value;
            // Validate does its own error logging, so an invalid schedule makes this method return
            // false rather than throw.
            bool valid = Validate( schedule );
            if ( valid )
            {
                // Zero-based month and day of the start. The scan begins on the start day itself,
                // and daystonextday counts how many days past the start date the current candidate
                // lies.
                var monthindex = startingfrom.Month - 1;
                var dayindex = startingfrom.Day - 1;
                var startmonthindex = monthindex;
                var startdayindex = dayindex;
                var daystonextday = 0;
                var year = startingfrom.Year;
                var foundit = false;
                do
                {
                    // February gets one extra day in leap years so the 29th is scanned; year moves
                    // with the scan, so once it crosses into January the new year's leap status is
                    // used.
                    var daysinmonth = _daysInMonthCollection[startmonthindex];
                    if ( startmonthindex == 1 && IsLeapYear( year ) )
                    {
                        daysinmonth += 1;
                    }

                    // Flags are read again for each month scanned. The for loop advances day and
                    // daystonextday together, so when a month runs out the counter already
                    // includes all of its days and carries straight into the next month.
                    long[] monthflags = getDayOfMonthFlagsForMonth( startmonthindex + 1 );
                    for ( var day = startdayindex; day < daysinmonth; ++daystonextday, ++day )
                    {
                        // Tells ExecutesOnDayOfMonth whether this is the month's final day, which
                        // depends on the leap-year adjustment above.
                        var lastday = day == daysinmonth - 1;
                        if ( ExecutesOnDayOfMonth( day, monthflags[0], monthflags[1], lastday ) )
                        {
                            // A match on the start day is skipped when the start time is already
                            // later than the execute-at time of day; an equal time still counts.
                            // The continue still runs the for loop's increments, so the scan moves
                            // to the next day. Example: starting at 14:00 on a flagged day with
                            // execute-at 09:00 moves on, while starting at 09:00 keeps today.
                            if ( ( daystonextday <= 0 ) &&
                                 ( startingfrom.TimeOfDay > DataObject.executeat.TimeOfDay ) )
                            {
                                continue;
                            }
                            foundit = true;
                            break;
                        }
                    }

                    // Every month after the first is scanned from its 1st; the month index wraps
                    // from December (11) to January (0), which is the only place year advances.
                    startdayindex = 0;
                    ++startmonthindex;
                    startmonthindex %= 12;
                    if ( startmonthindex == 0 )
                    {
                        ++year;
                        // Gives up once the scan would enter the seventh following year: from any
                        // month of year Y it covers the rest of Y and all of Y+1 to Y+6, then
                        // throws with every month's flag words and the execute-at time in the
                        // message.
                        if ( year > startingfrom.Year + 6)
                        {
                            throw new ApplicationException( string.Format(
                                                                            "Schedule Item {0}: error finding next execution day Current {1} (Jan 0x{2:x}-0x{3:x} Feb 0x{4:x}-0x{5:x} Mar 0x{6:x}-0x{7:x} Apr 0x{8:x}-0x{9:x} May 0x{10:x}-0x{11:x} Jun 0x{12:x}-0x{13:x} Jul 0x{14:x}-0x{15:x} Aug 0x{16:x}-0x{17:x} Sep 0x{18:x}-0x{19:x} Oct 0x{20:x}-0x{21:x} Nov 0x{22:x}-0x{23:x} Dec 0x{24:x}-0x{25:x} T {26})",
                                                                            this,
                                                                            startingfrom,
                                                                            DataObject.jandays1,
                                                                            DataObject.jandays2,
                                                                            DataObject.febdays1,
                                                                            DataObject.febdays2,
                                                                            DataObject.mardays1,
                                                                            DataObject.mardays2,
                                                                            DataObject.aprdays1,
                                                                            DataObject.aprdays2,
                                                                            DataObject.maydays1,
                                                                            DataObject.maydays2,
                                                                            DataObject.jundays1,
                                                                            DataObject.jundays2,
                                                                            DataObject.juldays1,
                                                                            DataObject.juldays2,
                                                                            DataObject.augdays1,
                                                                            DataObject.augdays2,
                                                                            DataObject.sepdays1,
                                                                            DataObject.sepdays2,
                                                                            DataObject.octdays1,
                                                                            DataObject.octdays2,
                                                                            DataObject.novdays1,
                                                                            DataObject.novdays2,
                                                                            DataObject.decdays1,
                                                                            DataObject.decdays2,
                                                                            DataObject.executeat.TimeOfDay ) );
                        }
                    }

                }    while ( !foundit );

                // Result is the start date at midnight plus the counted days plus the execute-at
                // time of day. Example: starting 30 January at 14:00 with only 2 February flagged,
                // the 30th and 31st of January and 1 February are passed, daystonextday ends at 3,
                // and the result is 2 February at the execute-at time.
                nextexecution = startingfrom.Date;
                if ( daystonextday > 0 )
                {
                    nextexecution = nextexecution + new TimeSpan( daystonextday, 0, 0, 0 );
                }
                nextexecution = nextexecution + DataObject.executeat.TimeOfDay;
            }
            return valid;
        }

        /// <summary>
        /// Returns true only when no month has a negative flag word and at least one day is flagged
        /// in some month; otherwise it logs every flag word with the execute-at time and returns
        /// false. The schedule argument is not read.
        /// </summary>
        protected override bool Validate ( Schedule schedule )
        {
            bool allmonthsok = false;
            bool atleastonedayanymonth = false;
            for ( int monthindex = 0; monthindex < 12; ++monthindex )
            {
                long[] flags = getDayOfMonthFlagsForMonth( monthindex + 1 );
                // A negative word in any month ends the scan at once and makes the result false
                // whatever the other months hold; allmonthsok being true here means rejected.
                if ( flags[0] < 0 || flags[1] < 0 )
                {
                    allmonthsok = true;
                    break;
                }

                long flagsitem = flags[0];
                // The first word is searched for days 1 to 16 only when it is positive, and the
                // first set bit is enough.
                if ( flagsitem > 0 )
                {
                    for ( int day = 0; day < 16; ++day )
                    {
                        if ( FlagUtility.IsFlagSet( flagsitem, _dayOfMonthAsFlagValueCollection[day] ) )
                        {
                            atleastonedayanymonth = true;
                            break;
                        }
                    }
                }

                // The second word is only examined while nothing has been found in any month so
                // far, since one flagged day anywhere makes the schedule valid.
                if ( !atleastonedayanymonth )
                {
                    // check second set of days
                    flagsitem = flags[1];
                    if ( flagsitem > 0 )
                    {
                        int daysinmonth = _daysInMonthCollection[monthindex];
                        // In February the last-day marker alone counts as a flagged day, and
                        // continue skips the day loop; otherwise the bound is fixed at 29 so a
                        // flagged 29th of February counts in any year.
                        if ( monthindex == 1 )
                        {
                            if ( FlagUtility.IsFlagSet( flagsitem, ( DayOfMonthFlags )LastDayOfMonthFlag ) )
                            {
                                atleastonedayanymonth = true;
                                continue;
                            }
                            daysinmonth = 28 + 1;
                        }

                        // Second-word days run from index 16, the 17th, up to the month's last
                        // day.
                        for ( int day = 16; day < daysinmonth; ++day )
                        {
                            if ( FlagUtility.IsFlagSet( flagsitem, _dayOfMonthAsFlagValueCollection[day] ) )
                            {
                                atleastonedayanymonth = true;
                                break;
                            }
                        }
                    }
                }
            }

            bool valid = ( !allmonthsok ) && atleastonedayanymonth;
            if ( !valid )
            {
                Utilities.Log( LogLevel.Error,
                               "Schedule Item {0}: missing or invalid execution days of year (Jan 0x{1:x}-0x{2:x} Feb 0x{3:x}-0x{4:x} Mar 0x{5:x}-0x{6:x} Apr 0x{7:x}-0x{8:x} May 0x{9:x}-0x{10:x} Jun 0x{11:x}-0x{12:x} Jul 0x{13:x}-0x{14:x} Aug 0x{15:x}-0x{16:x} Sep 0x{17:x}-0x{18:x} Oct 0x{19:x}-0x{20:x} Nov 0x{21:x}-0x{22:x} Dec 0x{23:x}-0x{24:x} T {25})",
                               this,
                               DataObject.jandays1,
                               DataObject.jandays2,
                               DataObject.febdays1,
                               DataObject.febdays2,
                               DataObject.mardays1,
                               DataObject.mardays2,
                               DataObject.aprdays1,
                               DataObject.aprdays2,
                               DataObject.maydays1,
                               DataObject.maydays2,
                               DataObject.jundays1,
                               DataObject.jundays2,
                               DataObject.juldays1,
                               DataObject.juldays2,
                               DataObject.augdays1,
                               DataObject.augdays2,
                               DataObject.sepdays1,
                               DataObject.sepdays2,
                               DataObject.octdays1,
                               DataObject.octdays2,
                               DataObject.novdays1,
                               DataObject.novdays2,
                               DataObject.decdays1,
                               DataObject.decdays2,
                               DataObject.executeat.TimeOfDay );
            }
            return valid;
        }

        /// <summary>
        /// Adds one date to the flags with OR and never clears a bit, so repeating a date changes
        /// nothing. With setlastdayoffeb true it only sets the last-day-of-February marker and
        /// ignores datetime; otherwise only the month and day of datetime are used, and its year
        /// and time are ignored.
        /// </summary>
        internal void SetFlagsForDateFromDateTime ( DateTime datetime, bool setlastdayoffeb )
        {
            if ( setlastdayoffeb )
            {
                DataObject.febdays2 |= LastDayOfMonthFlag;
                return;
            }

            var monthindex = datetime.Month;
            // Days 1 to 16 (dayindex 0 to 15) go into a month's first word and days 17 to 31 into
            // its second. Example: 20 March has dayindex 19, so the value at index 19 is ORed into
            // mardays2.
            var dayindex = ( long )datetime.Day - 1;
            var dayofmonth = Convert.ToInt64( _dayOfMonthAsFlagValueCollection[dayindex] );
            var index = monthindex - 1;
            switch ( index )
            {
                case 0:
                    if ( dayindex < 16 )
                    {
                        DataObject.jandays1 |= dayofmonth; break;
                    }

                    DataObject.jandays2 |= dayofmonth; break;
                case 1:
                    if ( dayindex < 16 )
                    {
                        DataObject.febdays1 |= dayofmonth; break;
                    }

                    DataObject.febdays2 |= dayofmonth; break;
                case 2:
                    if ( dayindex < 16 )
                    {
                        DataObject.mardays1 |= dayofmonth; break;
                    }

                    DataObject.mardays2 |= dayofmonth; break;
                case 3:
                    if ( dayindex < 16 )
                    {
                        DataObject.aprdays1 |= dayofmonth; break;
                    }

                    DataObject.aprdays2 |= dayofmonth; break;
                case 4:
                    if ( dayindex < 16 )
                    {
                        DataObject.maydays1 |= dayofmonth; break;
                    }

                    DataObject.maydays2 |= dayofmonth; break;
                case 5:
                    if ( dayindex < 16 )
                    {
                        DataObject.jundays1 |= dayofmonth; break;
                    }

                    DataObject.jundays2 |= dayofmonth; break;
                case 6:
                    if ( dayindex < 16 )
                    {
                        DataObject.juldays1 |= dayofmonth; break;
                    }

                    DataObject.juldays2 |= dayofmonth; break;
                case 7:
                    if ( dayindex < 16 )
                    {
                        DataObject.augdays1 |= dayofmonth; break;
                    }

                    DataObject.augdays2 |= dayofmonth; break;
                case 8:
                    if ( dayindex < 16 )
                    {
                        DataObject.sepdays1 |= dayofmonth; break;
                    }

                    DataObject.sepdays2 |= dayofmonth; break;
                case 9:
                    if ( dayindex < 16 )
                    {
                        DataObject.octdays1 |= dayofmonth; break;
                    }

                    DataObject.octdays2 |= dayofmonth; break;
                case 10:
                    if ( dayindex < 16 )
                    {
                        DataObject.novdays1 |= dayofmonth; break;
                    }

                    DataObject.novdays2 |= dayofmonth; break;
                case 11:
                    if ( dayindex < 16 )
                    {
                        DataObject.decdays1 |= dayofmonth; break;
                    }

                    DataObject.decdays2 |= dayofmonth; break;
            }
        }

        /// <summary>
        /// Lists every flagged day as a date in the year of BelviZaEmptyTime.Value, in month and day
        /// order. February is read through day 29, and the last-day-of-February marker is not
        /// listed.
        /// </summary>
        internal List<DateTime> GetExecutionDates ()
        {
            var dates = new List<DateTime>();

            for ( int monthindex = 0; monthindex < 12; ++monthindex )
            {
                int month = monthindex + 1;
                long[] flagsformonth = getDayOfMonthFlagsForMonth( month );
                int daysinmonth = ( monthindex == 1 ) ? 29 : _daysInMonthCollection[monthindex];
                // A word equal to zero is skipped outright; otherwise the first word is read for
                // days 1 to 16 and the second for day 17 to the month's end.
                for ( int daygroupindex = 0; daygroupindex < 2; ++daygroupindex )
                {
                    long flags = flagsformonth[daygroupindex];
                    if ( flags != 0 )
                    {
                        int start = ( daygroupindex == 0 ) ? 0 : 16;
                        int end = ( daygroupindex == 0 ) ? 16 : daysinmonth;
                        for ( int day = start; day < end; ++day )
                        {
                            if ( FlagUtility.IsFlagSet( flags, _dayOfMonthAsFlagValueCollection[day] ) )
                            {
                                DateTime item =
                                    new DateTime( BelviZaEmptyTime.Value.Year, month, day + 1 );
                                dates.Add( item );
                            }
                        }
                    }
                }
            }
            return dates;
        }

        /// <summary>
        /// Copies a month's two flag words, month 1 being January and 12 December, into a new
        /// two-element array: the first word for days 1 to 16, the second for days 17 to 31. Any
        /// other month number gives both entries zero. Writing to the array does not change the
        /// data object.
        /// </summary>
        private long[] getDayOfMonthFlagsForMonth ( int month )
        {
            var flagsformonth = new long[2];
            switch ( month )
            {
                case 1:
                    flagsformonth[0] = DataObject.jandays1;
                    flagsformonth[1] = DataObject.jandays2;
                    break;
                case 2:
                    flagsformonth[0] = DataObject.febdays1;
                    flagsformonth[1] = DataObject.febdays2;
                    break;
                case 3:
                    flagsformonth[0] = DataObject.mardays1;
                    flagsformonth[1] = DataObject.mardays2;
                    break;
                case 4:
                    flagsformonth[0] = DataObject.aprdays1;
                    flagsformonth[1] = DataObject.aprdays2;
                    break;
                case 5:
                    flagsformonth[0] = DataObject.maydays1;
                    flagsformonth[1] = DataObject.maydays2;
                    break;
                case 6:
                    flagsformonth[0] = DataObject.jundays1;
                    flagsformonth[1] = DataObject.jundays2;
                    break;
                case 7:
                    flagsformonth[0] = DataObject.juldays1;
                    flagsformonth[1] = DataObject.juldays2;
                    break;
                case 8:
                    flagsformonth[0] = DataObject.augdays1;
                    flagsformonth[1] = DataObject.augdays2;
                    break;
                case 9:
                    flagsformonth[0] = DataObject.sepdays1;
                    flagsformonth[1] = DataObject.sepdays2;
                    break;
                case 10:
                    flagsformonth[0] = DataObject.octdays1;
                    flagsformonth[1] = DataObject.octdays2;
                    break;
                case 11:
                    flagsformonth[0] = DataObject.novdays1;
                    flagsformonth[1] = DataObject.novdays2;
                    break;
                case 12:
                    flagsformonth[0] = DataObject.decdays1;
                    flagsformonth[1] = DataObject.decdays2;
                    break;
            }
            return flagsformonth;
        }
    }
}
