/*
 * Handles deleting execution windows and keeps scheduler job rows in line with the tasks and
 * schedules that feed them, all through the shared _dbContext. Deleting a window moves every task
 * that uses it to window number 0 and refreshes those tasks. It then removes the window template
 * and its date-specific rows and writes an audit entry for non-system windows. Job upkeep fans out
 * from a window to its tasks, from a task to its schedules, and finally to
 * CreateOrUpdateJobsForSchedule, which computes status and next start and updates or inserts one
 * job row per task and schedule pair. DeleteOrphanedJobsForTask removes a task's jobs whose
 * schedule is no longer linked to it, and two helpers read the database clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Workflow.Shared.ItemEnumerableExtensions;
using Meldanix.Logging.Legacy;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Meldanix.Core.Scheduler.Audit;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Core.Scheduler.Data
{
    public partial class AdminDataAccess
    {
        /// <summary>
        /// Returns true only when the template row itself was deleted. It returns false when no
        /// template with this id is found or when the delete removed no row. With
        /// disassociateFromTasks false, tasks are left holding the deleted id.
        /// </summary>
        public bool DeleteExecutionWindow(
            long id,
            bool disassociateFromTasks = true)
        {
            // The template is loaded up front because its flags and name are still needed after
            // its row is gone.
            var execWind = _dbContext.Execute(
                    _getExecWindowByIDQuery,
                    id)
                .FirstOrDefault()
                ?.GetDataObject<schedexecwindtemplate>();

            if (execWind == null)
            {
                return false;
            }

            // Read before deletion; a system window is removed without an audit entry.
            var isSystemItem = execWind.flags.IsFlagSet(ExecutionWindowFlags.System);

            if (disassociateFromTasks)
            {
                var execWindIdList = new InClauseList(id.AsEnumerable());
                // Task ids must be collected before the update below, since afterwards no task
                // references this window and the query would return nothing.
                var taskIdsAffectedByDelete = 
                    _dbContext.Execute(
                        _isExecWndsInUseByTaskQuery,
                        execWindIdList)
                    .Select(o => o.GetDataObject<schedulertask>().schedtasknum)
                    .ToArray();

                // Window number 0 is the value given to tasks losing their window; this object
                // only carries that value into the update.
                var standardExecutionWindowForTasks = new schedulertask
                {
                    execwindtemplnum = 0
                };

                var updateTaskQuery = Update<schedulertask>
                    .Set
                    .Column(schedulertask.Columns.EXECWINDTEMPLNUM)
                    .Equals
                    .Value
                    .Where
                    .Column(schedulertask.Columns.EXECWINDTEMPLNUM)
                    .Equals
                    .Value
                    .EndQuery;

                // Parameters bind in order: the new value 0 for the SET clause, then the deleted
                // id for the WHERE clause.
                _dbContext.Execute(
                    updateTaskQuery,
                    standardExecutionWindowForTasks.execwindtemplnum,
                    id);

                // Each reassigned task gets its last-updated information refreshed; a window used
                // by no task makes this loop do nothing.
                foreach(var taskId in taskIdsAffectedByDelete)
                {
                    UpdateTaskLastUpdatedInfo(taskId);
                }
            }

            IModifierQuery executionWindowDeleteQuery = Delete<schedexecwindtemplate>
                .Where
                .Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM)
                .Equals
                .Value
                .EndQuery;

            var rowsDeleted = _dbContext.Execute(
                executionWindowDeleteQuery,
                id);

            // Only a successful template delete removes the dated rows and writes the audit entry.
            // When zero rows go, false is returned even though the task reassignment above has
            // already run.
            if (rowsDeleted > 0)
            {
                // Delete any date-specific dates associated with this exec window
                executionWindowDeleteQuery = Delete<schedexecutionwindow>
                    .Where
                    .Column(schedexecutionwindow.Columns.EXECWINDTEMPLNUM)
                    .Equals
                    .Value
                    .EndQuery;

                // The number of dated rows removed is not checked, so a window with none still
                // counts as deleted.
                _dbContext.Execute(
                    executionWindowDeleteQuery,
                    id);

                if(!isSystemItem)
                {
                    SchedulerAuditLog.CreateExecutionWindowDeletedEntry(
                        _session,
                        id,
                        execWind.execwindtemplname);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// An ignoreID of 0 runs the name-only query. A non-zero id is passed to the second query
        /// along with the name. Either way, true means the query returned at least one row.
        /// </summary>
        public bool IsExecutionWindowNameInUse(string name, long ignoreID)
        {
            if(ignoreID != 0)
            {
                return _dbContext.Execute(
                    _execNameInUse_IgnoreIDQuery,
                    name,
                    ignoreID).Any();
            }

            return _dbContext.Execute(
                _execNameInUseQuery,
                name).Any();

        }

        /// <summary>
        /// True when the in-use query returns a row for any id in idList; only the first row is
        /// inspected.
        /// </summary>
        public bool IsAnyExecutionWindowInUse(IEnumerable<long> idList)
        {
            var execWindList = new InClauseList(idList);
            return (_dbContext.Execute(
                _isExecWndsInUseByTaskQuery,
                execWindList)
            .FirstOrDefault()
            ?.GetDataObject<schedulertask>()) != null;
        }

        /// <summary>
        /// On a miss this returns false with userId 0 and timestamp DateTime.MinValue, so callers
        /// must check the result before using the out values.
        /// </summary>
        public bool TryGetCreatedUserIdAndTimestampOfExecWnd(
            long execWndId,
            out long userId,
            out DateTime timestamp)
        {
            var execWnd = _dbContext.Execute(
                _getCreatedUserAndTimestampForExecWndQuery,
                execWndId)
            .FirstOrDefault()
            ?.GetDataObject<schedexecwindtemplate>();

            if (execWnd == null)
            {
                userId = 0;
                timestamp = DateTime.MinValue;
                return false;
            }

            userId = execWnd.createduser;
            timestamp = execWnd.createddate;
            return true;
        }

        /// <summary>
        /// Passing taskId limits each schedule pass to this task's job. No audit callback is given,
        /// so these updates are not audited.
        /// </summary>
        public void CreateOrUpdateJobsForTask(long taskId)
        {
            var scheduleIdList = _dbContext.Execute(
                _getScheduleIdsUsedByTaskIdQuery,
                taskId)
            .Select(o => o.GetDataObject<schedulertaskxschedule>().schedulenum)
            .ToArray();

            foreach(var scheduleId in scheduleIdList)
            {
                CreateOrUpdateJobsForSchedule(
                    scheduleId,
                    taskId);
            }
        }

        /// <summary>
        /// Works through every task using the window, and for each task through every schedule
        /// linked to it. A window with 3 tasks on 2 schedules each leads to 6 calls of
        /// CreateOrUpdateJobsForSchedule.
        /// </summary>
        public void CreateOrUpdateJobsForTasksAssociatedWithExecWnd(long execWndId)
        {
            var execWindIdList = new InClauseList(execWndId.AsEnumerable());
            var taskIdList = _dbContext.Execute(
                _isExecWndsInUseByTaskQuery,
                execWindIdList)
            .Select(o => o.GetDataObject<schedulertask>().schedtasknum)
            .ToArray();

            foreach(var taskId in taskIdList)
            {
                CreateOrUpdateJobsForTask(taskId);
            }
        }

        /// <summary>
        /// Recomputes status and next start for every job of a schedule, or for one task on it,
        /// keeps the last execution start, and updates or inserts the row. fnAuditLog receives the
        /// task number, the schedule id and the schedule's enabled flag, and is called only for
        /// jobs that already had a row.
        /// </summary>
        public void CreateOrUpdateJobsForSchedule(
            long scheduleId,
            long taskId,             // Zero means all
            Action<long, long, bool> fnAuditLog = null)
        {
            // A schedule that Schedule.FromID cannot load produces no job changes.
            if (Schedule.FromID(
                    _dbContext.DataSourceName,
                    scheduleId) == null)
            {
                return;
            }

            var scheduleAndTaskList = _dbContext.Execute(
                _getSchedulesAndTasksForScheduleIdQuery,
                scheduleId);

            foreach (var row in scheduleAndTaskList)
            {
                var task = row.GetDataObject<schedulertask>();
                var schedule = row.GetDataObject<schedulerschedule>();

                // taskId 0 handles every task row returned for the schedule; otherwise only the
                // matching task is handled.
                if (taskId == 0 ||
                    task.schedtasknum == taskId)
                {
                    DateTime? latestExecutionStart = null;

                    var query =
                        Select
                        .From<schedulerjob>() // All columns
                        .Where(schedulerjob.Columns.SCHEDTASKNUM)
                        .Equals.Value
                        .And(schedulerjob.Columns.SCHEDULENUM)
                        .Equals.Value
                        .EndQuery;

                    var jobForTaskAndSchedule = _dbContext.Execute(
                        query,
                        task.schedtasknum,
                        schedule.schedulenum)
                    .FirstOrDefault()
                    ?.GetDataObject<schedulerjob>();


                    if(jobForTaskAndSchedule != null)
                    {
                        // Preserve the last execution start time as
                        // that impacts scheduling
                        latestExecutionStart = jobForTaskAndSchedule.latestexecutionstart;

                        // The stored empty-time value is turned back into null, so the next-start
                        // calculation starts from the database clock instead.
                        if(BelviZaEmptyTime.IsBelviZaNull(latestExecutionStart.Value))
                        {
                            latestExecutionStart = null;
                        }
                    }

                    // Rows with task number or schedule number 0 are skipped entirely, including
                    // the audit call.
                    if (task.schedtasknum != 0 && schedule.schedulenum != 0)
                    {
                        // See if there is an existing job
                        SchedulerJob job = null;
                        if (jobForTaskAndSchedule != null)
                        {
                            job = SchedulerJob.FromID(_dbContext, jobForTaskAndSchedule.schedjobnum);
                            if (job == null)
                            {
                                // A job row was found but SchedulerJob.FromID could not load it.
                                // The message names the task only when a single task was
                                // requested.
                                if (taskId == 0)
                                {
                                    throw new Exception("Unable to find existing job entry for schedule: " + scheduleId);
                                }
                                throw new Exception("Unable to find existing job entry for schedule: " + scheduleId + ", task: " + taskId);
                            }
                        }

                        // Every job starts OnHold with an empty next start, and the branches below
                        // may change both. Latest end is set from the kept latest start.
                        var newJob = new schedulerjob
                        {
                            schedtasknum = task.schedtasknum,
                            workerpoolnum = task.workerpoolnum,
                            schedulenum = schedule.schedulenum,
                            jobstatus = (long)JobStatus.OnHold,

                            // Default this to the latest execution start.  It will be overridden later if needed
                            latestexecutionstart = latestExecutionStart.HasValue ? latestExecutionStart.Value : BelviZaEmptyTime.Value,
                            latestexecutionend = latestExecutionStart.HasValue ? latestExecutionStart.Value : BelviZaEmptyTime.Value,
                            nextexecutionstart = BelviZaEmptyTime.Value,
                            lastheartbeat = GetUTCDatabaseTime(_dbContext.DataSourceName)
                        };

                        var existingSchedulerJob = false;
                        if (job != null)
                        {
                            // An existing job counts as finished when it is Deactivated or Done.
                            // When no row exists, a job is built in memory from newJob so the next
                            // start is computed the same way.
                            existingSchedulerJob = (job.JobStatus == JobStatus.Deactivated ||
                                job.JobStatus == JobStatus.Done);
                        }
                        else
                        {
                            job = new SchedulerJob(_dbContext, newJob);
                        }

                        // Determine the starting point for calculating next execute time
                        var calcStart = latestExecutionStart.HasValue ? latestExecutionStart.Value : GetUTCDatabaseTime(_dbContext.DataSourceName);
                        // Try to get the next execution start
                        if (job.TryGetNextExecutionUTC(calcStart))
                        {
                            // wasDone is true when the loaded job is Active. Tracing the branches:
                            // Done or Deactivated becomes Deactivated, Active stays Active, and
                            // any other status stays OnHold.
                            var wasDone = (job.JobStatus == JobStatus.Active);

                            if (existingSchedulerJob)
                            {
                                // The job was done or deactivated and will remain so.  But, we still want to record the latest schedule flags
                                newJob.jobstatus = (long)JobStatus.Deactivated;
                            }
                            else if (wasDone)
                            {
                                // It previously had no schedules so it wasn't running.  Set it back to unhandled.
                                newJob.jobstatus = (long)JobStatus.Active;
                            }

                            // An Active job is written with newJob's empty-time next start; every
                            // other job gets the computed NextExecutionStartUTC.
                            if (!wasDone)
                            {
                                // Update the nextExecutionStart
                                newJob.nextexecutionstart = job.NextExecutionStartUTC;
                            }
                        }

                        var updateQuery = Update<schedulerjob>
                            .Set
                            .Column(schedulerjob.Columns.NEXTEXECUTIONSTART)
                            .Equals
                            .Value
                            .Column(schedulerjob.Columns.WORKERPOOLNUM)
                            .Equals
                            .Value
                            .Column(schedulerjob.Columns.JOBSTATUS)
                            .Equals
                            .Value
                            .Where
                            .Column(schedulerjob.Columns.SCHEDTASKNUM)
                            .Equals
                            .Value
                            .And
                            .Column(schedulerjob.Columns.SCHEDULENUM)
                            .Equals
                            .Value
                            .EndQuery;

                        // Parameters follow the SET columns, then the WHERE columns. Only next
                        // start, worker pool and status change on update; latest start, latest end
                        // and heartbeat from newJob are stored only on insert.
                        var rowsAffected = _dbContext.Execute(
                            updateQuery,
                            newJob.nextexecutionstart,
                            newJob.workerpoolnum,
                            newJob.jobstatus,
                            task.schedtasknum,
                            schedule.schedulenum);

                        // Zero rows means no job exists yet for this task and schedule pair, so
                        // newJob is inserted with all its fields.
                        if (rowsAffected == 0)
                        {
                            _dbContext.Insert(
                                newJob,
                                false);
                        }

                        // Jobs created in this call are not passed to fnAuditLog.
                        if (jobForTaskAndSchedule != null && fnAuditLog != null)
                        {
                            var enabled = schedule.flags.IsFlagSet(ScheduleFlags.Enabled);
                            fnAuditLog(task.schedtasknum, scheduleId, enabled);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A task with no linked schedules has all its jobs deleted, because the schedule set stays
        /// empty.
        /// </summary>
        public void DeleteOrphanedJobsForTask(long taskId)
        {
            // Steps:
            // 1) Find the list of schedulenums associated with this taskId. Result could be zero.
            // 2) Go through all the tasks. For any job that has a schedulenum not in the schedulenum list,
            //    delete the job.

            var scheduleIdHashSet = new HashSet<long>();

            // Step 1
            foreach (var queryRow in _dbContext.Execute(
                _getSchedulesTaskIdQuery,
                taskId))
            {
                var schedule = queryRow.GetDataObject<schedulerschedule>();
                scheduleIdHashSet.Add(schedule.schedulenum);
            }

            // Step 2.  Gather jobs to delete after all the selects are done
            var jobsToDelete = new HashSet<long>();

            foreach (var job in _dbContext.Execute(
                _getAllJobsForTaskIdQuery,
                taskId)
            .Select(x => x.GetDataObject<schedulerjob>()))
            {
                if (!scheduleIdHashSet.Contains(job.schedulenum))
                {
                    jobsToDelete.Add(job.schedjobnum);
                }
            }

            // The HashSet keeps each job number once, and each job is deleted by its own
            // statement.
            foreach (var schedjobnum in jobsToDelete)
            {
                var deleteQuery = Delete<schedulerjob>
                    .Where
                    .Column(schedulerjob.Columns.SCHEDJOBNUM)
                    .Equals
                    .Value
                    .EndQuery;
                _dbContext.Execute(deleteQuery, schedjobnum);
            }
        }

        /// <summary>
        /// Kind is Utc, converted from the database offset; for example 10:00 at +02:00 gives
        /// 08:00.
        /// </summary>
        public DateTime GetUTCDatabaseTime()
        {
            return _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
        }

        /// <summary>
        /// Returns the database's clock reading with the offset dropped: 10:00 at +02:00 stays
        /// 10:00, with DateTimeKind.Unspecified.
        /// </summary>
        public DateTime GetDatabaseTime()
        {
            return _dbContext.GetDatabaseDateTimeOffset().DateTime;
        }
    }
}
