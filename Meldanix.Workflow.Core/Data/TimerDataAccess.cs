using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Core.Scheduler;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Core.Timers;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Data access class for working with database timers.
    /// </summary>
    [DependencyInjected( ServiceLifetime.Singleton, typeof( ITimerDataAccess ) )]
    internal class TimerDataAccess : DataAccessBase, ITimerDataAccess
    {
        #region Static Members

        /// <summary>
        /// Joins timers to their queue links, so a timer linked to the same queue more than once
        /// appears once per link row. The single Value placeholder is the queue ID, compared
        /// against STATENUM.
        /// </summary>
        private static readonly IQuery _getTimersForQueueIDQuery = Select
            .From<lctimer>()
                .InnerJoin<lcstatextimer>()
                .On.Column( lctimer.Columns.TIMERNUM ).Equals.Column( lcstatextimer.Columns.TIMERNUM )
            .Where.Column(lcstatextimer.Columns.STATENUM).Equals.Value.EndQuery;
        private static readonly IQuery _getFlagsQuery = Select.Columns( lctimer.Columns.FLAGS ).From<lctimer>().Where.Column( lctimer.Columns.TIMERNUM ).Equals.Value.EndQuery;
        private static readonly IQuery _getTimerByIDQuery = Select.From<lctimer>().Where.Column( lctimer.Columns.TIMERNUM ).Equals.Value.EndQuery;

        private static IQuery _getAllTimersQuery = Select.From<lctimer>().EndQuery;

        /// <summary>
        /// Parameter order is fixed: the new last-executed time binds first, then the timer ID,
        /// matching the order of the Value placeholders.
        /// </summary>
        private static IModifierQuery<lctimer> _updateTimerLastExecutedQuery = Update<lctimer>.Set
            .Column( lctimer.Columns.LASTEXECUTED ).Equals.Value
            .Where.Column( lctimer.Columns.TIMERNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Windows come back ordered by EXECUTIONSTART ascending, and GetExecutionWindows keeps
        /// that order in its list.
        /// </summary>
        private static IQuery _getExecWindowssQuery = Select.From<lctimerschedule>()
            .Where.Column( lctimerschedule.Columns.TIMERNUM ).Equals.Value
            .OrderAscendingBy.Column( lctimerschedule.Columns.EXECUTIONSTART ).EndQuery;

        #endregion

        #region Instance Members

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TimerDataAccess()
        {
        }

        /// <summary>
        /// Gets all timers in the database.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <returns>List of timers</returns>
        public ICoreObjectList<ITimer> GetAllTimers( string dataSourceName )
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var timers = new CoreObjectList<ITimer>();
            var allTimers = NewDatabaseContext(dataSourceName).Execute(_getAllTimersQuery);

            foreach ( var timer in allTimers )
            {
                // Rows that carry no lctimer object are skipped rather than failing the whole
                // listing.
                var dbTimer = timer.GetDataObject<lctimer>();

                // Don't show scheduler based timers
                if ( dbTimer != null && !FlagUtility.IsFlagSet<TimerFlags>( dbTimer.flags, TimerFlags.HideTimerFromShowAll ) )
                    timers.Add( CreateTimerWithType(dataSourceName, dbTimer ) );
            }

            return timers;
        }

        /// <summary>
        /// Gets the list of timers that target the given queue.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="queueID"></param>
        /// <returns>List of timers</returns>
        public ICoreObjectList<ITimer> GetTimersForQueueID(string dataSourceName, long queueID )
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Zero is accepted as a queue ID; only negative values are rejected.
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));
            
            var timers = new CoreObjectList<ITimer>();

            var result = NewDatabaseContext(dataSourceName).Execute(_getTimersForQueueIDQuery, queueID);
            foreach ( var aggregate in result )
            {
                // Unlike GetAllTimers there is no null check here, so a row without an lctimer
                // object throws when its flags are read.
                var dbTimer = aggregate.GetDataObject<lctimer>();

                // Don't show scheduler based timers
                if ( !FlagUtility.IsFlagSet<TimerFlags>( dbTimer.flags, TimerFlags.HideTimerFromShowAll ) )
                {
                    timers.Add( CreateTimerWithType(dataSourceName, dbTimer ) );
                }
            }

            return timers;
        }

        /// <summary>
        /// Gets the list of scheduler timers that target the given queue.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="queueID"></param>
        /// <returns>List of timers</returns>
        public ICoreObjectList<ISchedulerTimer> GetSchedulerTimersForQueueID(string dataSourceName, long queueID )
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            var timers = new CoreObjectList<ISchedulerTimer>();

            var result = NewDatabaseContext(dataSourceName).Execute(_getTimersForQueueIDQuery, queueID);
            foreach ( var aggregate in result )
            {
                var dbTimer = aggregate.GetDataObject<lctimer>();

                // Only show scheduler based timers that are not hidden
                if ( FlagUtility.IsFlagSet<TimerFlags>( dbTimer.flags, TimerFlags.WorkflowSchedulerEnabled )
                    && !FlagUtility.IsFlagSet<TimerFlags>( dbTimer.flags, TimerFlags.HideTimerFromShowAll ) )
                {
                    timers.Add( new SchedulerTimer(dataSourceName, dbTimer ) );
                }
            }

            return timers;
        }

        /// <summary>
        /// Updates the last executed time for a particular timer.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="timerid">Timer ID</param>
        /// <param name="lastexecuted">Last executed time</param>
        public void UpdateLastExecutionTime( string dataSourceName, long timerid, DateTime lastexecuted )
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(timerid, nameof(timerid));
            // Any DateTime is written as given, including default values, with no conversion of
            // its Kind.
            Guard.DoNotVerify<DateTime>(lastexecuted);
            
            NewDatabaseContext(dataSourceName).Execute(_updateTimerLastExecutedQuery, lastexecuted, timerid);
        }

        /// <summary>
        /// Gets all execution windows for a given timer
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="timerid">Timer ID to get windows for</param>
        /// <returns>List of execution windows for the timer</returns>
        public IEnumerable<IExecutionWindow> GetExecutionWindows(
            string dataSourceName,
            long timerid)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(timerid, nameof(timerid));
            
            var windows = new List<IExecutionWindow>();

            var result = NewDatabaseContext(dataSourceName).Execute(_getExecWindowssQuery, timerid);

            foreach(var aggregate in result)
            {
                var dataWindow = aggregate.GetDataObject<lctimerschedule>();
                // Rows without a schedule object are dropped, so the result can be shorter than
                // the row count and is empty when the timer has no windows.
                if(dataWindow != null)
                {
                    windows.Add(new ExecutionWindow(dataSourceName, dataWindow));
                }
            }

            return windows;
        }

        /// <summary>
        /// Attempts to get the flags for a timer. Make sure to check the return value to see if flags are valid.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="timerid">Timer ID to get flags for</param>
        /// <param name="flags">Output flags</param>
        /// <returns>True if timer was found and flags are valid</returns>
        public bool TryGetFlags(string dataSourceName, long timerid, out long flags)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(timerid, nameof(timerid));
            
            // The out value is set to zero before the lookup so callers always get a defined
            // value, even when the method returns false.
            flags = 0L;

            var result = NewDatabaseContext(dataSourceName).Execute( _getTimerByIDQuery, timerid );
            // Only the first row is used. A missing timer gives false, not an exception.
            var timer = result.FirstOrDefault();
            if ( timer == null )
            {
                return false;
            }

            var dataObj = timer.GetDataObject<lctimer>();
            if ( dataObj == null )
            {
                return false;
            }

            flags = dataObj.flags;
            return true;
        }

        #endregion

        /// <summary>
        /// Builds the concrete timer class from the stored flags. Both public listing methods go
        /// through this, so the two give the same type for the same row.
        /// </summary>
        private static ITimer CreateTimerWithType( string datasourcename, lctimer dbTimer )
        {
            ITimer newTimer;
            // Precedence matters: a row with both TimedPeriod and AfterTimeInQueue set becomes a
            // Timer_EveryTimePeriod. Any row with neither flag falls through to
            // Timer_AtCertainTime, so there is no unknown-type case.
            if ( FlagUtility.IsFlagSet<TimerFlags>( dbTimer.flags, TimerFlags.TimedPeriod ) )
            {
                newTimer = new Timer_EveryTimePeriod( datasourcename, dbTimer );
            }
            else if ( FlagUtility.IsFlagSet<TimerFlags>( dbTimer.flags, TimerFlags.AfterTimeInQueue ) )
            {
                newTimer = new Timer_AfterTimeInQueue( datasourcename, dbTimer );
            }
            else
            {
                newTimer = new Timer_AtCertainTime( datasourcename, dbTimer );
            }

            return newTimer;
        }
    }
}
