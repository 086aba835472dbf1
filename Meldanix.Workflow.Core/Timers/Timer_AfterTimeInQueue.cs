/*
 * Schedules a timer that acts on work items that have sat in a queue longer than a configured
 * period. GetNextExecution decides how often to poll: it runs at once the first time, then every
 * quarter of the period, capped at five minutes, and moves that time into an execution window when
 * windows are in use. CreateQueueQueryOptions narrows the base queue query to items that entered
 * before a cutoff. GetEntryTimeToCheck computes that cutoff either as the plain period back from
 * now or as a number of business days back from the business calendar.
 */
using Meldanix.Core;
using Meldanix.Core.BusinessCalendars;
using FenteLor;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using Meldanix.Common;

namespace Meldanix.Workflow.Core.Timers
{
    internal class Timer_AfterTimeInQueue : Timer
    {
        /// <summary>
        /// Upper bound on the polling interval, so long periods are still checked at least every
        /// five minutes.
        /// </summary>
        static readonly TimeSpan MAX_TIME_PERIOD = new TimeSpan(0, 5, 0);

        public Timer_AfterTimeInQueue(string dataSourceName, lctimer dataObject)
            : base(dataSourceName, dataObject)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(dataObject);
        }

        internal override TimerType Type
        {
            get { return TimerType.AfterTimeInQueue; }
        }

        internal override DateTime GetNextExecution()
        {
            Validate();

            DateTime nextRun;
            if (!HasEverExecuted)
            {
                // A timer that has never run is due at once, at the data source's current time.
                nextRun = DataSource.GetDataSourceTime(DataSourceName);
            }
            else
            {
                var now = DataSource.GetDataSourceTime(DataSourceName);

                var periodToCheck = ConfiguredPeriod;
                // The poll interval is a quarter of the period; for example, 8 minutes gives 2
                // minutes, while 1 hour gives 15 minutes, which the cap below cuts to 5.
                periodToCheck = new TimeSpan(periodToCheck.Ticks / 4);
                if (periodToCheck > MAX_TIME_PERIOD)
                {
                    periodToCheck = MAX_TIME_PERIOD;
                }

                TimeSpan timeSinceLastExecution;
                if (UseBusinessDays)
                {
                    // In business-day mode, only business time since the last run counts toward
                    // the interval, so nights and non-business days do not trigger early polls.
                    timeSinceLastExecution = ((BusinessCalendar)BusinessCalendar).ElapsedBusinessTime(LastExecution, now);
                }
                else
                {
                    timeSinceLastExecution = now - LastExecution;
                }

                if (timeSinceLastExecution >= periodToCheck)
                {
                    nextRun = now;
                }
                else
                {
                    if (UseBusinessDays)
                    {
                        // The remaining business time is not converted back to clock time, so the
                        // next check is simply five minutes from now.
                        nextRun = now + MAX_TIME_PERIOD;
                    }
                    else
                    {
                        // Waits only for the remainder of the interval; for example, a 2 minute
                        // interval with 30 seconds elapsed gives a next run 90 seconds from now.
                        nextRun = now + (periodToCheck - timeSinceLastExecution);
                    }
                }
            }

            // A time outside the configured windows is pushed to the start of the next window,
            // which can delay even an immediate first run.
            if (UseExecutionWindows && !ExecutionWindows.IsDateTimeWithinExecutionWindow(nextRun))
            {
                nextRun = ExecutionWindows.GetDateTimeOfNextExecutionWindow(DataSourceName, nextRun);
            }

            return nextRun;
        }

        internal override QueueQuerySettings CreateQueueQueryOptions()
        {
            var options = base.CreateQueueQueryOptions();
            // Only items that entered the queue before this cutoff are returned, so items younger
            // than the configured age are left alone.
            options.WorkItemsInQueueBeforeDateTime = GetEntryTimeToCheck();
            return options;
        }

        protected DateTime GetEntryTimeToCheck()
        {
            DateTime entryTimeToCheck;

            var nodeTime = DataSource.GetDataSourceTime(DataSourceName);

            if (UseBusinessDays)
            {
                if (!((BusinessCalendar)BusinessCalendar).IsBusinessDay(nodeTime))
                {
                    // The current time is not a business day, so just use the end-of-day of the
                    // previous business day.  That allows us to exclude items from the query who 
                    // entered the queue PRIOR to the last 'real' business day.
                    var nodeTimePreviousBD = ((BusinessCalendar)BusinessCalendar).GetEndOfBusinessDayBefore(nodeTime);

                    Trace(null, WorkflowTraceLevel.Messages, "[{0}] is not a business day. Using end of previous business day [{1}]", nodeTime, nodeTimePreviousBD);
                    nodeTime = nodeTimePreviousBD;
                }

                // Business mode counts back dataObject.days business days from the current time,
                // or from the end of the previous business day when that adjustment was applied.
                entryTimeToCheck = BusinessCalendar.DateBeforeBusinessDays(nodeTime, dataObject.days);
            }
            else
            {
                // For example, at 10:00 with a two-hour period, the query selects items that
                // entered before 08:00.
                entryTimeToCheck = nodeTime - ConfiguredPeriod;
            }

            return entryTimeToCheck;
        }
    }
}
