/*
 * Reads scheduler tables through a DatabaseContext that is supplied once and kept for the
 * instance's lifetime, using three queries built once and shared by all instances. One query lists
 * a task's schedules through the task-to-schedule cross table and keeps only those flagged ad hoc.
 * Another finds the task's execution window template and accepts it only when it is flagged as an
 * ad hoc window. The last counts scheduler services whose last heartbeat is later than the
 * database's current time minus a caller-given interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Implementation of <see cref="IUnitySchedulerDataAccess"/>.
    /// </summary>
    public class UnitySchedulerDataAccess
        : IUnitySchedulerDataAccess
    {
        private readonly DatabaseContext _dbContext;

        #region Statically defined queries and column usages

        /// <summary>
        /// Both joins are inner, so a task with no linked schedules, or an unknown task ID, yields
        /// no rows. Columns from both tables are selected, so each row is an aggregate holding both
        /// objects.
        /// </summary>
        private static readonly IQuery _getScheduleRowsForTaskQuery =
            Select.Columns(schedulerschedule.Columns.All, schedulertask.Columns.All)
                .From<schedulertask>()
                .InnerJoin<schedulertaskxschedule>().On
                .Column(schedulertask.Columns.SCHEDTASKNUM).Equals
                .Column(schedulertaskxschedule.Columns.SCHEDTASKNUM)
                .InnerJoin<schedulerschedule>().On
                .Column(schedulertaskxschedule.Columns.SCHEDULENUM).Equals
                .Column(schedulerschedule.Columns.SCHEDULENUM)
                .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The inner join drops tasks without an execution window template, which the caller then
        /// sees as no row at all.
        /// </summary>
        private static readonly IQuery _getExecutionWindowForTask =
            Select.Columns(schedexecwindtemplate.Columns.All, schedulertask.Columns.All)
                .From<schedulertask>()
                .InnerJoin<schedexecwindtemplate>().On
                .Column(schedulertask.Columns.EXECWINDTEMPLNUM).Equals
                .Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM)
                .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The single placeholder is the heartbeat cutoff, and the comparison is strictly greater
        /// than, so a heartbeat exactly at the cutoff is not counted.
        /// </summary>
        private static readonly IQuery _getActiveServicesCount =
            Select.Columns(schedulerservice.Columns.SCHEDSERVICENUM)
                .From<schedulerservice>()
                .Where.Column(schedulerservice.Columns.LASTHEARTBEAT).GreaterThan.Value
                .EndQuery;

        #endregion

        /// <summary>
        /// Creates an instance of <see cref="UnitySchedulerDataAccess"/>.
        /// </summary>
        /// <param name="databaseContext"></param>
        public UnitySchedulerDataAccess(DatabaseContext databaseContext)
        {
            // Checking here lets the query methods use the context without null checks of their
            // own.
            Guard.VerifyArgumentNotNull(databaseContext, nameof(databaseContext));
            _dbContext = databaseContext;
        }

        /// <inheritdoc />
        public IReadOnlyList<long> GetAdhocSchedulesAssignedToTask(long taskId)
        {
            List<long> schedules = new List<long>();

            foreach (AggregateDataObject obj in _dbContext.Execute(
                _getScheduleRowsForTaskQuery,
                taskId))
            {
                schedulerschedule schedule = obj.GetDataObject<schedulerschedule>();
                // Only the AdHoc bit of the flags is tested, so schedules that carry other flags
                // alongside it are still included.
                if (FlagUtility.IsFlagSet(schedule.flags, ScheduleFlags.AdHoc))
                {
                    schedules.Add(schedule.schedulenum);
                }
            }

            // Returns an empty list, never null, when the task has no ad hoc schedules.
            return schedules;
        }

        /// <inheritdoc />
        public bool TryGetAdhocExeuctionWindowIdForTask(long taskId, out long execWndId)
        {
            // FirstOrDefault with the null-conditional turns a missing row into null instead of an
            // exception, and only the first row is ever looked at.
            schedexecwindtemplate execWnd = _dbContext.Execute(
                    _getExecutionWindowForTask,
                    taskId)
                .FirstOrDefault()
                ?.GetDataObject<schedexecwindtemplate>();

            // A missing template and a template without the ad hoc flag both end in the false
            // branch.
            if (execWnd != null && FlagUtility.IsFlagSet(execWnd.flags, ExecutionWindowFlags.IsAdHocWindow))
            {
                execWndId = execWnd.execwindtemplnum;
                return true;
            }

            // The out value must be assigned on every path, so 0 comes back with false and is not
            // a real template number.
            execWndId = 0;
            return false;
        }

        /// <inheritdoc />
        public long GetActiveSchedulerServicesCount(TimeSpan interval)
        {
            // The cutoff uses the database clock rather than the local clock, so skew between
            // machines does not change the count. For example, with a 5-minute interval and a
            // database time of 12:00 UTC, only services whose heartbeat is after 11:55 are
            // counted.
            return _dbContext.ExecuteCount(
                _getActiveServicesCount,
                _dbContext.GetDatabaseDateTimeOffset().UtcDateTime - interval);
        }
    }
}
