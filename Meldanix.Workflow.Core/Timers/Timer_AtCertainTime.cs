/*
 * Schedules a timer that fires at a configured time of day on selected weekdays, which are stored
 * as bit flags in dataObject.flags. GetNextExecution walks forward from today through up to seven
 * days, counting the days it skips. It then returns either the current time, when the timer should
 * run today, or the configured time of day that many days after today's date. Validate throws when
 * no weekday flag is set. The business calendar is overridden to null, so this timer works in
 * plain calendar days.
 */
using Meldanix.Common;
using Meldanix.Core;
using FenteLor;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Core.Timers
{
    internal class Timer_AtCertainTime : Timer
    {
        /// <summary>
        /// Grace period that lets a newly created timer still run today if it was created less than
        /// one minute after its scheduled time.
        /// </summary>
        static readonly TimeSpan NEW_TIMER_IMMEDIATE = new TimeSpan(0, 1, 0);

        public Timer_AtCertainTime(string dataSourceName, lctimer dataObject)
            : base(dataSourceName, dataObject)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(dataObject);
        }

        internal override TimerType Type
        {
            get { return TimerType.AtCertainTime; }
        }

        protected override IBusinessCalendar BusinessCalendar => null;

        internal override DateTime GetNextExecution()
        {
            var timeNow = DataSource.GetDataSourceTime(DataSourceName);
            // Throws when no day is enabled, before the loop, which then cannot skip all seven
            // days without finding an enabled one.
            Validate();

            var numIterations = 0;
            var runToday = false;
            // The loop index starts at today's DayOfWeek value, and d % 7 wraps around the week;
            // from Friday (5), the days visited are Fri, Sat, Sun (7 % 7 = 0), and so on through
            // Thursday.
            var startDay = OnBaseUtility.ConvertToInt32(timeNow.DayOfWeek);
            for (var d = startDay; d < (startDay + 7); d++)
            {
                var day = (DayOfWeek)(d % 7);
                // Each skipped day adds one to the day offset used when the date is built after
                // the loop.
                if (!ExecutesOn(day))
                {
                    numIterations++;
                    continue;
                }

                // This branch covers only today after the scheduled time has passed; today before
                // that time falls through to the break with runToday false and offset 0, giving
                // today at the configured time.
                if (day == timeNow.DayOfWeek && timeNow.TimeOfDay >= ConfiguredPeriod)
                {
                    if (!HasEverExecuted)
                    {
                        // If the timer has never executed, it means it must have
                        // been created. Therefore, don't allow it to execute immediately, unless
                        // it was created within 1 minute of the scheduled execution time.
                        var createdWithinMinute = (timeNow.TimeOfDay - ConfiguredPeriod) < NEW_TIMER_IMMEDIATE;
                        // For example, with a 09:00 schedule, a timer created at 09:00:40 runs
                        // now, while one created at 09:05 waits for the next enabled day.
                        if (createdWithinMinute)
                        {
                            runToday = true;
                        }
                        else
                        {
                            runToday = false;
                        }
                    }
                    else
                    {
                        // Since the timer has a executed, an immediate execution is acceptable
                        // if it has not yet executed today.
                        if (LastExecution.Date == timeNow.Date && LastExecution.TimeOfDay >= ConfiguredPeriod)
                        {
                            // It already ran today at or after the scheduled time, so today is
                            // done.
                            runToday = false;
                        }
                        else
                        {
                            // The scheduled time today has passed without a run, so it is due
                            // immediately.
                            runToday = true;
                        }
                    }

                    if (runToday)
                    {
                        break;
                    }
                    else
                    {
                        // Today counts as skipped, so the next match is at least tomorrow; if
                        // today is the only enabled day, the offset reaches 7 and the result is
                        // the same day next week.
                        numIterations++;
                        continue;
                    }
                }

                // The first enabled day that is not today, or today before the scheduled time,
                // ends the search.
                break;
            }

            DateTime execTime;
            if (runToday)
            {
                execTime = timeNow;
            }
            else
            {
                var execTimeSpan = ConfiguredPeriod;
                execTimeSpan += new TimeSpan(numIterations, 0, 0, 0);
                // For example, on a Friday with only Monday enabled and a 09:00 schedule, Fri, Sat
                // and Sun are skipped, so the offset is 3 and the result is Monday at 09:00.
                execTime = timeNow.Date + execTimeSpan;
            }

            return execTime;
        }

        bool ExecutesOn(DayOfWeek dayOfWeek)
        {
            var flag = GetExecutesOnFlagForDayOfWeek(dayOfWeek);
            // The day is enabled when its bit is set in the stored flags mask.
            return FlagUtility.IsFlagSet(dataObject.flags, (long) flag);
        }

        ExecutesOnFlags GetExecutesOnFlagForDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return ExecutesOnFlags.Monday;
                case DayOfWeek.Tuesday:
                    return ExecutesOnFlags.Tuesday;
                case DayOfWeek.Wednesday:
                    return ExecutesOnFlags.Wednesday;
                case DayOfWeek.Thursday:
                    return ExecutesOnFlags.Thursday;
                case DayOfWeek.Friday:
                    return ExecutesOnFlags.Friday;
                case DayOfWeek.Saturday:
                    return ExecutesOnFlags.Saturday;
                // Sunday is the only DayOfWeek value not matched above.
                default:
                    return ExecutesOnFlags.Sunday;
            }
        }

        protected override void Validate()
        {
            if (!ExecutesOn(DayOfWeek.Monday) && !ExecutesOn(DayOfWeek.Tuesday) && !ExecutesOn(DayOfWeek.Wednesday)
                 && !ExecutesOn(DayOfWeek.Thursday) && !ExecutesOn(DayOfWeek.Friday) && !ExecutesOn(DayOfWeek.Saturday) 
                 && !ExecutesOn(DayOfWeek.Sunday))
            {
                throw new Exception(string.Concat("'At' Timer ", ToString(), " is not configured to execute on any days"));
            }
        }

        /// <summary>
        /// The bit order runs from Sunday at bit 0 to Monday at bit 6, which does not match
        /// DayOfWeek numbering, so the switch above maps days explicitly; Monday is 64.
        /// </summary>
        internal enum ExecutesOnFlags
        {
            Sunday = 1 << 0,
            Saturday = 1 << 1,
            Friday = 1 << 2,
            Thursday = 1 << 3,
            Wednesday = 1 << 4,
            Tuesday = 1 << 5,
            Monday = 1 << 6
        }
    }
}
