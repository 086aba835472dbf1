using Meldanix.Core;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core.Timers
{
    /// <summary>
    /// Represents a timer that executes in the background at regular time intervals until it
    /// is marked as completed.
    /// </summary>
    internal class Timer_EveryTimePeriod : Timer
    {
        public Timer_EveryTimePeriod(string dataSourceName, FenteLor.lctimer dataObject)
            : base(dataSourceName, dataObject)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(dataObject);
        }

        internal override TimerType Type
        {
            get { return TimerType.EveryTimePeriod; }
        }

        /// <summary>
        /// Gets the next execution time based on the configured timer properties, such as:
        /// <para /><see cref="Timer.LastExecution"/>, the configured time period, and whether 
        /// execution windows or business days are configured.
        /// </summary>
        /// <returns>A datetime representing the next execution interval.</returns>
        internal override DateTime GetNextExecution()
        {
            // Validation runs first so that a timer with a bad configuration fails before any time
            // arithmetic is attempted.
            Validate();

            DateTime nextExecution;
            // A timer that has never run fires at the current data source time and does not wait a
            // first period.
            if (!HasEverExecuted)
                nextExecution = DataSource.GetDataSourceTime(DataSourceName);
            else
            {
                var utcNow = DataSource.GetDataSourceTime(DataSourceName);
                // With business days enabled, elapsed time counts only business time, so a weekend
                // between runs does not use up the period.
                var elapsed = UseBusinessDays ? BusinessCalendar.ElapsedBusinessTime(LastExecution, utcNow) : (utcNow - LastExecution);
                // When the period has already passed, for example after downtime, the timer fires
                // now rather than at a time in the past.
                if (elapsed >= ConfiguredPeriod)
                {
                    nextExecution = utcNow;
                }
                else
                {
                    // Without business days the remaining gap is added to now. For example, a 60
                    // minute period with 45 elapsed gives now plus 15 minutes.
                    nextExecution = UseBusinessDays
                        ? BusinessCalendar.DateAfterBusinessDays(LastExecution, dataObject.days)
                        : utcNow + (ConfiguredPeriod - elapsed);
                }
            }

            // Execution windows are applied last, so any computed time outside a window is moved
            // to the start of the next window.
            if (UseExecutionWindows && !ExecutionWindows.IsDateTimeWithinExecutionWindow(nextExecution))
                nextExecution = ExecutionWindows.GetDateTimeOfNextExecutionWindow(DataSourceName, nextExecution);

            return nextExecution;
        }
    }
}
