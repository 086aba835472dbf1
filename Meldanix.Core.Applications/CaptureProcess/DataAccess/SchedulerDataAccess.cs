using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Applications.CaptureProcess.Scheduler;
using Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Session = Meldanix.Core.Session;

namespace Meldanix.Core.Applications.CaptureProcess.DataAccess
{
    /// <summary>
    /// To be used only by the SchedulerTask classes
    /// </summary>
    public class SchedulerDataAccess : DataAccessBase
    {
        /// <summary>
        /// Only the session constructor sets this field. When the data source name constructor is
        /// used it stays null.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// To be used only by the SchedulerTask classes
        /// </summary>
        /// <param name="session"></param>
        public SchedulerDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// To be used only by the SchedulerTask classes
        /// </summary>
        /// <param name="datasourcename"></param>
        public SchedulerDataAccess(string datasourcename) : base(datasourcename)
        {
        }

        /// <summary>
        /// Deletes the SPSchedulerTask of the given taskId
        /// </summary>
        public void DeleteSPSchedulerTaskConfiguration(long taskId)
        {
            var op = NewDataOperation();
            var where = new WhereClause();
            where.Add(spschedulertask.Columns.SCHEDTASKNUM, taskId);
            // This deletes every spschedulertask row for the task. A task with no rows is not an
            // error.
            op.Delete<spschedulertask>(where);
        }

        /// <summary>
        /// Gets the spschedulertasks of the given id
        /// </summary>
        internal spschedulertask GetSPSchedulerTask(long id)
        {
            var op = NewDataOperation();
            spschedulertask task = _getSPTaskConfigurationByIdQuery.Execute<spschedulertask>(op, id);
            // When no row exists an empty spschedulertask is returned instead of null, so callers
            // cannot tell a missing configuration from an empty one by a null check.
            return task ?? new spschedulertask();
        }

        /// <summary>
        /// Sets the given sptimer for the schedulerTask of the given type
        /// </summary>
        public void SetSPSchedulerTaskConfiguration(long taskId, ISchedulerTaskConfiguration configuration)
        {
            var op = NewDataOperation();

            // The configuration must be an SPSchedulerTaskConfiguration, otherwise the cast throws
            // before anything is deleted.
            var config = (SPSchedulerTaskConfiguration)configuration;

            // Deleting before inserting keeps at most one timer link per task. These two calls do
            // not share the op created above, so a failed insert can leave the task without any
            // link.
            DeleteSPSchedulerTaskConfiguration(taskId);

            spschedulertask task = new spschedulertask
            {
                schedtasknum = taskId,
                sptimernum = config.TimerID
            };

            op.Insert(task);
        }

        /// <summary>
        /// Gets the SchedulerTimer of the given id
        /// </summary>
        /// <param name="id">the timer id</param>
        /// <returns>the Scheduler Timer</returns>
        internal SchedulerTimer GetSchedulerTimer(long id)
        {
            var op = NewDataOperation();
            sptimer dbTimer = _getTimerByIdQuery.Execute<sptimer>(op, id);
            return dbTimer == null ? null : new SchedulerTimer(DataSourceName, dbTimer);
        }

        /// <summary>
        /// Gets the sptimer associated with the given task
        /// </summary>
        public ISchedulerTaskConfiguration GetSPSchedulerTaskConfiguration(long taskId)
        {
            var dbOp = NewDataOperation();

            var task = _getSPTaskConfigurationByIdQuery.Execute<spschedulertask>(dbOp, taskId);
            // This returns null when the task has no row, unlike GetSPSchedulerTask, which returns
            // an empty row.
            return task != null ? new SPSchedulerTaskConfiguration(task) : null;
        }

        /// <summary>
        /// Gets the schedules for the given timer ID
        /// </summary>
        public IEnumerable<ScheduleInfo> GetSchedulesForTimer(long timerID, IEnumerable<ScheduleInfo> allSchedules)
        {
            var dbOp = NewDataOperation();
            var schedInfos = new List<ScheduleInfo>();
            // Each schedule row linked to the timer is matched against the given list. A schedule
            // that is linked through several tasks is added once for each link. A null
            // allSchedules gives an empty result.
            foreach (var item in _getScheduleInfosByTimerIdQuery.ExecuteList(dbOp, timerID))
            {
                var dbSched = item.GetDataObject<schedulerschedule>();
                schedInfos.AddRange(allSchedules?.Where(sched => sched.ID == dbSched?.schedulenum) ?? Enumerable.Empty<ScheduleInfo>());
            }

            return schedInfos;
        }

        #region Queries

        /// <summary>
        /// Query for getting a timer based on it's id
        /// </summary>
        /// param: timer id
        private static readonly IQuery _getTimerByIdQuery = Select.From<sptimer>()
            .Where.Column(sptimer.Columns.SPTIMERNUM)
            .Equals.Value

            .EndQuery;

        /// <summary>
        /// Query for getting a scheduler task configuration
        /// </summary>
        /// param: task id
        private static readonly IQuery _getSPTaskConfigurationByIdQuery = Select.From<spschedulertask>()
            .Where.Column(spschedulertask.Columns.SCHEDTASKNUM)
            .Equals.Value

            .EndQuery;

        /// <summary>
        /// Query for getting the schedules of a timer
        /// </summary>
        /// param: timer id
        private static readonly IQuery _getScheduleInfosByTimerIdQuery = Select
            .Columns(
                schedulerschedule.Columns.SCHEDULENUM,
                sptimer.Columns.SPTIMERNUM,
                spschedulertask.Columns.SCHEDTASKNUM,
                spschedulertask.Columns.SPTIMERNUM,
                schedulertaskxschedule.Columns.SCHEDULENUM,
                schedulertaskxschedule.Columns.SCHEDTASKNUM
            )
            .From<sptimer>()
            .InnerJoin<spschedulertask>().On.Column(spschedulertask.Columns.SPTIMERNUM).Equals.Column(sptimer.Columns.SPTIMERNUM)
            .InnerJoin<schedulertaskxschedule>().On.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).Equals.Column(spschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<schedulerschedule>().On.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Column(schedulertaskxschedule.Columns.SCHEDULENUM)
            .Where.Column(sptimer.Columns.SPTIMERNUM).Equals.Value
            .OrderAscendingBy.Column(schedulerschedule.Columns.SCHEDULENUM)
            .EndQuery;

        #endregion

    }
}
