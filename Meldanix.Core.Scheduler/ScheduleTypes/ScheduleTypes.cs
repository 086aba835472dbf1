using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.AdvancedAdmin.Common;

namespace Meldanix.Core.Scheduler.ScheduleTypes
{
    //Run the task on specified business days
    internal class EveryNBusinessDays : ScheduleItem
    {
        public EveryNBusinessDays(ScheduleItem item)
            : base(item)
        { }

        //frequency is how often we should run, in days
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            // The out value stays at the empty time whenever validation fails.
            nextexecution = BelviZaEmptyTime.Value;
            bool good = Validate(schedule);

            if (good)
            {
                // On the first run the current day counts if it is a business day and the execute
                // time has not passed yet; later runs step forward repeatperiod business days.
                if (schedule.NewlyCreatedOrUpdated || schedule.FirstExecutionAfterEffectiveStartDate)
                {
                    if (schedule.BusinessCalendar.IsBusinessDay(startingfrom) &&
                        startingfrom.TimeOfDay <= dataObject.executeat.TimeOfDay)
                    {
                        // we are starting the clock for this schedule, so we need to return the current business day
                        nextexecution = startingfrom.Date;
                    }
                    else
                    {
                        // Starts looking from the next day so the current day, already late or not
                        // a business day, is never returned.
                        nextexecution = schedule.BusinessCalendar.DateOfNextBusinessDay(startingfrom.AddDays(1)).Date;
                    }
                }
                else
                {
                    // Only the date part is used; the time of day is added back just below.
                    nextexecution = schedule.BusinessCalendar.DateAfterBusinessDays(startingfrom.Date, dataObject.repeatperiod);
                }
                // Example: next date 10 June with executeat 08:30 gives 10 June 08:30.
                nextexecution = nextexecution + dataObject.executeat.TimeOfDay;
            }
            return good;
        }

        protected override bool Validate(Schedule schedule)
        {
            Guard.VerifyArgumentNotNull(schedule, "schedule");

            bool good = IsValidRepeatPeriod;
            if (!good)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: invalid repeat days {1}", this, this.dataObject.repeatperiod);
            }

            bool hasCalendar = (schedule.BusinessCalendar != null);
            if (!hasCalendar)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: (Schedule {1}) invalid business calendar ID {2}", this, schedule.ToString(), schedule.BusinessCalendarID);
            }

            // Checked only when a calendar exists, so a missing calendar is not also reported as
            // having no work periods.
            bool hasWorkPeriods = hasCalendar && schedule.BusinessCalendar.HasWorkPeriods;
            if (hasCalendar && !hasWorkPeriods)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: (Schedule {1}) no work periods for business calendar {2} '{3}'", this, schedule.ToString(), schedule.BusinessCalendar.ID, schedule.BusinessCalendar.Name);
            }

            // Non-short-circuit & so every problem is logged before returning, not just the first.
            return good & hasCalendar & hasWorkPeriods;
        }
    }

    //Run the task every N number of days
    internal class EveryNDays : ScheduleItem
    {
        public EveryNDays(ScheduleItem item)
            : base(item)
        { }

        //frequency is how often we should run, in days
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            nextexecution = BelviZaEmptyTime.Value;
            bool good = Validate(schedule);

            if (good)
            {
                if (schedule.NewlyCreatedOrUpdated || schedule.FirstExecutionAfterEffectiveStartDate)
                {
                    // Example: start 09:00 with executeat 08:00 rolls to tomorrow at 08:00; start
                    // 07:00 runs today at 08:00.
                    nextexecution = (startingfrom.TimeOfDay <= dataObject.executeat.TimeOfDay) ? startingfrom.Date : startingfrom.Date.AddDays(1);
                }
                else
                {
                    // Counts from the date, not the time, so the time of day never drifts away
                    // from executeat.
                    nextexecution = startingfrom.Date.AddDays(dataObject.repeatperiod);
                }
                nextexecution = nextexecution + dataObject.executeat.TimeOfDay;
            }
            return good;
        }

		protected override bool Validate(Schedule schedule)
		{
			bool good = IsValidRepeatPeriod;
            if (!good)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: invalid repeat days {1}", this, this.dataObject.repeatperiod);
            }
			return good;
		}
    }

    //Run the task every N number of hours
    internal class EveryNHours : ScheduleItem
    {
        public EveryNHours(ScheduleItem item)
            : base(item)
        { }

        //frequency is how often we should run, in hours
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            nextexecution = BelviZaEmptyTime.Value;
            bool good = Validate(schedule);

            if (good)
            {
                if (schedule.NewlyCreatedOrUpdated || schedule.FirstExecutionAfterEffectiveStartDate)
                {
                    // we're just starting the schedule, so we need to return the current date
                    nextexecution = startingfrom;
                    // On the first run it executes immediately at startingfrom, ignoring
                    // executeat.
                    return good;
                }
                // Example: repeatperiod 3 and start 10:15 gives 13:15 the same day.
                nextexecution = startingfrom.AddHours(dataObject.repeatperiod);
            }
            return good;        
        }

        protected override bool Validate(Schedule schedule)
        {
            bool good = IsValidRepeatPeriod;
            if (!good)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: invalid repeat hours {1}", this, this.dataObject.repeatperiod);
            }
            return good;
        }
    }

    //Run the task every N number of minutes
    internal class EveryNMinutes : ScheduleItem
    {
        public EveryNMinutes(ScheduleItem item)
            : base(item)
        { }

        //frequency is how often we should run, in minutes
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            nextexecution = BelviZaEmptyTime.Value;
			bool good = Validate(schedule);

            if (good)
            {
                if (schedule.NewlyCreatedOrUpdated || schedule.FirstExecutionAfterEffectiveStartDate)
                {
                    // we're just starting the schedule, so we need to return the current date
                    nextexecution = startingfrom;
                    return good;
                }
                // Example: repeatperiod 15 and start 10:50 gives 11:05.
                nextexecution = startingfrom.AddMinutes(dataObject.repeatperiod);
            }
            return good;
        }

        protected override bool Validate(Schedule schedule)
        {
            bool good = IsValidRepeatPeriod;
            if (!good)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: invalid repeat minutes {1}", this, this.dataObject.repeatperiod);
            }
            return good;
        }
    }

    //Run on a specific day
    internal class SpecificDate : ScheduleItem
    {
        public SpecificDate(ScheduleItem item)
            : base(item)
        { }

        //we only execute once!
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            nextexecution = BelviZaEmptyTime.Value;
            bool good = false;

            if (Validate(schedule))
            {
                good = true;
                // A date that has already passed still returns true but leaves the empty time, so
                // the item runs once and then never again.
                if (startingfrom > dataObject.executeat) // if current date is after the designated execution date.
                {
                    Utilities.Log(LogLevel.Warning, "Schedule Item {0}: Execution Date {1} has passed ({2})", this, this.dataObject.executeat, startingfrom);
                }
                else
                {
                    nextexecution = dataObject.executeat;
                }	
            }
            return good;
        }

        //This just looks up the next time this will execute.  There is no actual validation required.
        protected override bool Validate(Schedule schedule)
        {
            return true;
        }
    }

    //Run on specified days of month
    internal class SpecificDaysOfMonth : ScheduleItem
    {
        public SpecificDaysOfMonth(ScheduleItem item)
            : base(item)
        { }

        //frequency is which days of the month the task can execute on
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            nextexecution = BelviZaEmptyTime.Value;
            bool good = Validate(schedule);

            if (good)
            {
                // frequency is a bitwise series of days of the month
                int startMonth = startingfrom.Month - 1;
                // Both indexes are zero-based to match _daysInMonthCollection and the bit
                // positions that ExecutesOnDayOfMonth reads.
                int startDay = startingfrom.Day - 1;

                int monthIdx = startMonth;      // the month we're on, 0-11
                int offsetIdx = startDay;       // the day of the month we're on, 0-30       
                int daysElapsed = 0;            // incremented everytime we miss a day until we find a match...
                int workingYear = startingfrom.Year;
                bool found = false;

                do
                {
                    // A month holds 28 days in the table and gets one more below for February in a
                    // leap year.
                    int stepsInMonth = _daysInMonthCollection[monthIdx];
                    // Leap year consideration.
                    if (monthIdx == 1 && IsLeapYear(workingYear)) // Feb. gets 29 days in leap year.
                        stepsInMonth++;

                    for (int day = offsetIdx; day < stepsInMonth; daysElapsed++, day++)
                    {
                        // Passed so a last-day-of-month flag can match even in months shorter than
                        // 31 days.
                        bool lastDay = (day == stepsInMonth - 1);
                        if (ExecutesOnDayOfMonth(day, dataObject.daysofmonth1, dataObject.daysofmonth2, lastDay)) // does it execute on this day
                        {
                            // Only the starting day checks the time of day; any later matching day
                            // is accepted at once.
                            if (daysElapsed > 0 || startingfrom.TimeOfDay <= dataObject.executeat.TimeOfDay) // if we've moved past this day or it's the same day and the time is before the execute time
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    // start with day 1 in every month after the first loop
                    offsetIdx = 0;
                    // move on one month at a time, roll when we hit Jan. wrap
                    monthIdx = (monthIdx += 1) % 12;
                    if (monthIdx == 0)
                    {
                        workingYear++;
                        // Searches at most about two years ahead, then throws instead of looping
                        // forever on flags that never match.
                        if (workingYear > startingfrom.Year + 2)
                        {
                            throw new ApplicationException(string.Format("Schedule Item {0}: error finding next execution day (0x{1:x} 0x{2:x})", this, dataObject.daysofmonth1, dataObject.daysofmonth2));
                        }
                    }
                } while (!found);

                // we calculated what days we haven't executed on, and executed this much into the next day.
                nextexecution = startingfrom.Date;

                // Example: start 30 January with the next match 2 February gives daysElapsed 3.
                if (daysElapsed > 0)
                {
                    nextexecution = nextexecution.Add(new TimeSpan(daysElapsed, 0, 0, 0));
                }
                nextexecution = nextexecution + dataObject.executeat.TimeOfDay;
            }
            return good;
        }

		protected override bool Validate(Schedule schedule)
		{
            // Negative masks are rejected outright before the bit checks.
            bool good = dataObject.daysofmonth1 >= 0 && dataObject.daysofmonth2 >= 0;
            if (!good)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0}: invalid execution days of month (0x{1:x} 0x{2:x})", this, this.dataObject.daysofmonth1, this.dataObject.daysofmonth2);
            }
            else
            {
                // At least one of the two masks must be positive with a bit set in its low 16
                // bits; the second mask is checked only if the first fails.
                good = dataObject.daysofmonth1 > 0 && ((dataObject.daysofmonth1 & 0x0000FFFF) != 0);
                if (!good)
                {
                    good = dataObject.daysofmonth2 > 0 && ((dataObject.daysofmonth2 & 0x0000FFFF) != 0);
                    if (!good)
                    {
                        Utilities.Log(LogLevel.Error, "Schedule Item {0}: missing or invalid execution days of month (0x{1:x} 0x{2:x})", this, this.dataObject.daysofmonth1, this.dataObject.daysofmonth2);
                    }
                }
            }
			return good;
		}
    }

    //Run on the specific day of the week
    internal class SpecificDaysOfWeek : ScheduleItem
    {
        public SpecificDaysOfWeek(ScheduleItem item)
            : base(item)
        { }

        //frequency is which days of the week the task can execute on
        internal override bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
        {
            nextexecution = BelviZaEmptyTime.Value;
            bool good = Validate(schedule);

            if (good)
            {
                // get to the next day of the week
                DayOfWeek currentDayOfWeek = startingfrom.DayOfWeek;
                // if we don't match today, we can roll over one week looking for the next DayOfWeek item
                int endDayOfWeek = (int)currentDayOfWeek + 7;
                // keep track of how many days we've moved past.
                int daysElapsed = 0;
                // move through the days of the week.
                for (int day = (int)currentDayOfWeek; day < endDayOfWeek; ++day)
                {
                    DayOfWeek dow = (DayOfWeek)(day % 7);

                    // does this day of the week execute?
                    if (executesOn(dow))
                    {
                        // Only today checks the time of day; any other matching weekday is used at
                        // once.
                        if (dow == startingfrom.DayOfWeek) // its the same day as today
                        {
                            if (startingfrom.TimeOfDay <= dataObject.executeat.TimeOfDay) // later in the day than today's execution?
                                break;                                         // no - so use today's date

                            // its the same day as today, but we're later than the execution time.
                            // so roll to the next day of the week that we execute and advance how many we've skipped
                            daysElapsed++;
                        }
                        else
                            break; // a later day that executes - use it
                    }
                    else
                        daysElapsed++; //we are not executing on this day, so move to the next interval.
                }

                // Example: start Wednesday 10:00 with Tuesday and Friday set gives daysElapsed 2,
                // so Friday at executeat.
                nextexecution = startingfrom.Date;

                // if its midweek, we need to calculate the correct next day 
                // since execution days can be Tuesday/Thursday/Friday but not Wed.                
                if (daysElapsed > 0)
                {
                    nextexecution = nextexecution.Add(new TimeSpan(daysElapsed, 0, 0, 0));
                }
                // no math - since its that day, just execute today at today's cutoff.
                nextexecution = nextexecution + dataObject.executeat.TimeOfDay;
            }
            return good;
        }

		protected override bool Validate(Schedule schedule)
		{
			// At least one of the low seven weekday bits must be set.
			bool good = dataObject.daysofweek > 0 && ((dataObject.daysofweek & 0x0000007FL) != 0);
            if (!good)
            {
                Utilities.Log(LogLevel.Error, "Schedule Item {0} : missing or invalid execution days of week (0x{1:x})", this, this.dataObject.daysofweek);
            }
			return good;
		}

		private bool executesOn(DayOfWeek dayOfWeek)
        {
            DayOfWeekFlags flag;
            // Any day missing from the map counts as a non-execution day rather than throwing.
            if (!_executionDayOfWeek.TryGetValue(dayOfWeek, out flag))
			{
				return false;
			}
            return FlagUtility.IsFlagSet(this.dataObject.daysofweek, (long)flag);
        }

		private static readonly Dictionary<DayOfWeek, DayOfWeekFlags> _executionDayOfWeek = new Dictionary<DayOfWeek, DayOfWeekFlags>
		{
			{ DayOfWeek.Sunday, DayOfWeekFlags.Sunday },
			{ DayOfWeek.Monday, DayOfWeekFlags.Monday },
			{ DayOfWeek.Tuesday, DayOfWeekFlags.Tuesday },
			{ DayOfWeek.Wednesday, DayOfWeekFlags.Wednesday },
			{ DayOfWeek.Thursday, DayOfWeekFlags.Thursday },
			{ DayOfWeek.Friday, DayOfWeekFlags.Friday },
			{ DayOfWeek.Saturday, DayOfWeekFlags.Saturday }
		};
    }
}
