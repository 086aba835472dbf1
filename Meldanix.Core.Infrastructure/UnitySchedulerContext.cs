/*
 * Reads scheduler data through a DatabaseContext with three prebuilt queries: the schedules linked
 * to a task, the execution window template a task points to, and how many scheduler services sent
 * a recent heartbeat. Each method passes its argument to its query's single Value slot and returns
 * what the context gives back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Infrastructure
{
    public class UnitySchedulerContext : IUnitySchedulerContext
    {
        /// <summary>
        /// Every query runs through this one context, which is set at construction and never
        /// replaced.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Both joins are inner, so a task with no schedule links yields no rows; each row carries
        /// the schedule and task columns.
        /// </summary>
        private static readonly IQuery _getScheduleRowsForTaskQuery =
            Columns(schedulerschedule.Columns.All, schedulertask.Columns.All)
                .From<schedulertask>()
                .InnerJoin<schedulertaskxschedule>()
                .        On
                .        Column(schedulertask.Columns.SCHEDTASKNUM)
                .            Equals
                .        Column(schedulertaskxschedule.Columns.SCHEDTASKNUM)
                .InnerJoin<schedulerschedule>()
                .        On
                .        Column(schedulertaskxschedule.Columns.SCHEDULENUM)
                .            Equals
                .        Column(schedulerschedule.Columns.SCHEDULENUM)
                .Where
                .Column(schedulertask.Columns.SCHEDTASKNUM)
                .    Equals
                .    Value
                .EndQuery;

        /// <summary>
        /// An inner join on the template number, so a task that matches no template returns
        /// nothing.
        /// </summary>
        private static readonly IQuery _getExecutionWindowForTask =
            Columns(schedexecwindtemplate.Columns.All, schedulertask.Columns.All)
                .From<schedulertask>()
                .InnerJoin<schedexecwindtemplate>()
                .       On
                .       Column(schedulertask.Columns.EXECWINDTEMPLNUM)
                .           Equals
                .       Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM)
                .Where
                .Column(schedulertask.Columns.SCHEDTASKNUM)
                .    Equals
                .    Value
                .EndQuery;

        /// <summary>
        /// The Value slot is a cutoff time, and only services whose last heartbeat is strictly
        /// later are selected.
        /// </summary>
        private static readonly IQuery _getActiveServicesCount =
            Select
                .Columns(schedulerservice.Columns.SCHEDSERVICENUM)
                .From<schedulerservice>()
                .Where.Column(schedulerservice.Columns.LASTHEARTBEAT)
                .           GreaterThan
                .       Value.EndQuery;

        internal UnitySchedulerContext(DatabaseContext context) {
            _context = context;
        }
        public static IUnitySchedulerContext Create(string dataSourceName) {
            return Create(new DatabaseContext(dataSourceName));
        }
        public static IUnitySchedulerContext Create(DatabaseContext context) {
            return new UnitySchedulerContext(context);
        }

        public IEnumerable<AggregateDataObject> GetAdhocSchedulesAssignedToTask(long taskId) {
            return _context.Execute(_getScheduleRowsForTaskQuery, taskId);
            }
        /// <summary>
        /// Returns the first joined template-and-task row, or null when the join finds none.
        /// </summary>
        public AggregateDataObject TryGetAdhocExeuctionWindowIdForTask(long taskId) {
            return _context.Execute(_getExecutionWindowForTask, taskId).FirstOrDefault();
            }
        /// <summary>
        /// The cutoff uses the database's own clock in UTC, not the local one: database time 12:00
        /// with a 5-minute interval gives 11:55, and a heartbeat at exactly 11:55 is not counted.
        /// </summary>
        public long GetActiveSchedulerServicesCount(TimeSpan interval) {
            return _context.ExecuteCount(_getActiveServicesCount,
                _context.GetDatabaseDateTimeOffset().UtcDateTime - interval);
        }
    }
}
