/*
 * Reads one scheduler job row, works out its next start, runs its task and stores the outcome. The
 * next start comes in two steps: the job's schedule gives a candidate, then the task's execution
 * windows move it. Both steps work in the task's time zone, and the result is converted back to
 * UTC. Execute locks the job and loads the task. It marks the row EXECUTING, opens a history
 * record, arms an optional hard-stop timer and runs the task. finish then sets the final status on
 * the row and on the history. Abort may come from another thread, so _abortLock guards _cancelled
 * and _task.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Enumerations;
using Meldanix.Data;
using FenteLor;

using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// One job: a task run on one schedule (a schedulerjob row). A scheduler service picks up the
    /// due jobs of its task group and executes each on a worker thread; a manual run executes a
    /// task through a job that has no row.
    /// Schedules and execution windows are read in the task's time zone; the job's times are UTC.
    /// </summary>
    public class SchedulerJob : ILockable
    {
        private readonly DatabaseContext _dbContext;
        private readonly schedulerjob dataObject;
        private readonly bool _manual;
        /// <summary>
        /// Guards _cancelled and the loading of _task, so an Abort that arrives before Execute has
        /// loaded the task is still seen once the task exists.
        /// </summary>
        private readonly object _abortLock = new object();
        private SchedulerTask _task;
        private bool _cancelled;
        /// <summary>
        /// Keeps BelviZaEmptyTime.Value until a search for the next start succeeds. A failed search
        /// leaves the last value unchanged.
        /// </summary>
        private DateTime _nextExecutionStartUTC = BelviZaEmptyTime.Value;

        internal SchedulerJob(DatabaseContext context, schedulerjob dataobject)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(dataobject, "dataobject");
            _dbContext = context;
            dataObject = dataobject;
        }

        /// <summary>
        /// Builds a row that is never read from the database. It has the Manual job ID, the task's
        /// worker pool and Active status. _task is set here so no lookup is needed, and _manual
        /// makes Execute skip locking and writes to the job row.
        /// </summary>
        private SchedulerJob(DatabaseContext context, SchedulerTask task)
            : this(context, new schedulerjob
            {
                schedjobnum = (long)SystemJobIDs.Manual,
                schedtasknum = task.ID,
                workerpoolnum = task.WorkerPoolID,
                jobstatus = (long)JobStatus.Active
            })
        {
            _task = task;
            _manual = true;
        }

        public long ID => dataObject.schedjobnum;
        public long SchedulerTaskID => dataObject.schedtasknum;
        public long ScheduleID => dataObject.schedulenum;
        public long WorkerPoolID => dataObject.workerpoolnum;
        public long ExecutionServiceID => dataObject.execservicenum;
        public string DataSourceName => _dbContext.DataSourceName;

        public JobStatus JobStatus
        {
            get { return (JobStatus)dataObject.jobstatus; }
            set { dataObject.jobstatus = (long)value; }
        }

        /// <summary>Next start found by the last successful TryGetNextExecutionUTC.</summary>
        public DateTime NextExecutionStartUTC => _nextExecutionStartUTC;

        /// <summary>True once the job was aborted while it ran.</summary>
        public bool Cancelled
        {
            get { lock (_abortLock) { return _cancelled; } }
        }

        internal schedulerjob DataObject => dataObject;

        long ILockable.LockKeyID => ID;
        LockType ILockable.LockType => LockType.KeyType_LOCK_SCHEDULER_JOB;
        /// <summary>
        /// Reads the data source clock on every access, not the local machine clock.
        /// </summary>
        DateTime ILockable.LockTime => DataSource.GetDataSourceTime(DataSourceName);

        #region static methods

        internal static SchedulerJob FromID(DatabaseContext context, long id)
        {
            return new SchedulerDataAccess(context).GetSchedulerJobForJobID(id);
        }

        internal static IEnumerable<SchedulerJob> GetDueJobs(DatabaseContext context, long taskGroupID)
        {
            return new SchedulerDataAccess(context).GetDueJobs(taskGroupID);
        }

        /// <summary>Writes the heartbeat of the service into the jobs of its task group; returns how many.</summary>
        internal static long DoHeartbeat(string dataSourceName, long schedulerServiceID, long taskGroupID)
        {
            var da = new SchedulerDataAccess(new DatabaseContext(dataSourceName));
            return da.UpdateSchedulerJobsHeartbeats(schedulerServiceID, taskGroupID);
        }

        /// <summary>A job that runs the task once, now, outside its schedules; it is not stored.</summary>
        internal static SchedulerJob CreateManualSchedulerJobForTask(string dataSourceName, SchedulerTask task)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(task, "task");
            return new SchedulerJob(new DatabaseContext(dataSourceName), task);
        }

        #endregion

        #region locking

        internal bool TryLock(Session session, out LockableItem currentLock)
        {
            return new LockManager(session).TryLock(new LockableItem(session, this), out currentLock);
        }

        internal bool TryUnlock(Session session, LockableItem lockItem)
        {
            // A null lock item returns false without reaching the lock manager.
            return lockItem != null && new LockManager(session).TryUnlock(lockItem);
        }

        #endregion

        public bool UpdateDatabaseRecord()
        {
            return new SchedulerDataAccess(_dbContext).UpdateSchedulerJob(this);
        }

        /// <summary>Aborts the running task; the job then ends as cancelled.</summary>
        public void Abort()
        {
            lock (_abortLock)
            {
                _cancelled = true;
                // If Execute has not loaded the task yet, only the flag is set. Execute checks the
                // flag right after loading the task.
                if (_task != null)
                {
                    _task.Abort();
                }
            }
        }

        /// <summary>
        /// Finds the next start of the job after the given UTC time, from its schedule and the
        /// execution windows of its task, for a schedule just created or changed.
        /// </summary>
        internal bool TryGetNextExecutionUTC(DateTime startingFromUTC)
        {
            return tryGetNextExecutionUTC(startingFromUTC, true);
        }

        /// <summary>
        /// Execute's finish passes false when rescheduling after a run. Only the public entry
        /// passes true, and the value is handed to the schedule.
        /// </summary>
        private bool tryGetNextExecutionUTC(DateTime startingFromUTC, bool newlyCreatedOrUpdated)
        {
            var da = new SchedulerDataAccess(_dbContext);
            var schedule = da.GetScheduleByID(ScheduleID);
            var task = _task ?? da.GetSchedulerTask(SchedulerTaskID);
            if (schedule == null || task == null)
            {
                Utilities.Log(LogLevel.Error, "Job {0}: no Schedule {1} or Task {2}", ID, ScheduleID, SchedulerTaskID);
                return false;
            }

            var timeZone = task.TimeZoneInfo;
            // Forcing the Utc kind lets the conversion accept a value whose kind was Local or
            // Unspecified. For example, 14:00 UTC in a UTC+2 zone gives 16:00 local.
            var startingFrom = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(startingFromUTC, DateTimeKind.Utc), timeZone);
            schedule.NewlyCreatedOrUpdated = newlyCreatedOrUpdated;

            EffectiveDateItem scheduled;
            EffectiveDateItem windowed;
            // Returns false if there is no next scheduled start, no next windowed time, or if
            // either lies past its effective end date. Short-circuiting means the window is only
            // checked for a real scheduled time.
            if (!schedule.TryGetNextExecution(startingFrom, out scheduled) || scheduled.IsAfterEffectiveEndDate
                || !task.TryGetNextExecution(scheduled.DateTimeValue, out windowed) || windowed.IsAfterEffectiveEndDate)
            {
                return false;
            }

            // The local result is marked Unspecified so it can be converted from the task's zone
            // rather than treated as machine-local.
            _nextExecutionStartUTC = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(windowed.DateTimeValue, DateTimeKind.Unspecified), timeZone);
            return true;
        }

        /// <summary>
        /// Runs the task of the job under the job's lock, records the run in the task history and
        /// stores the job's new state: scheduled again for its next start, done when its schedule
        /// has no further start, failed (due again) when the task threw, or cancelled / disabled
        /// when that was asked while it ran.
        /// </summary>
        internal void Execute(Session session, long schedulerServiceID, IProgress<ExecuteTaskProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            LockableItem currentLock;
            // When the lock is held elsewhere, the job returns without a history record or any
            // status change.
            if (!_manual && !TryLock(session, out currentLock))
            {
                Utilities.Log(LogLevel.Warning, "Job {0}: locked by another session, not executed", ID);
                return;
            }

            SchedulerTaskHistory history = null;
            Timer hardStop = null;
            try
            {
                lock (_abortLock)
                {
                    // Loading the task under the lock means a concurrent Abort sees either no task
                    // (and sets the flag) or the loaded task (and aborts it).
                    if (_task == null)
                    {
                        _task = new SchedulerDataAccess(_dbContext).GetSchedulerTask(SchedulerTaskID);
                    }
                    if (_cancelled)
                    {
                        _task.Abort();
                    }
                }

                // Start, heartbeat and later end times all come from the database clock, so they
                // stay comparable across services.
                var start = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
                dataObject.execservicenum = schedulerServiceID;
                dataObject.latestexecutionstart = start;
                dataObject.lastheartbeat = start;
                JobStatus = JobStatus.EXECUTING;
                if (!_manual)
                {
                    // The row is stored as EXECUTING before the task runs, so other readers see
                    // the job as running.
                    UpdateDatabaseRecord();
                }

                // The catch block finishes the run only once this record exists. An exception
                // before this point is rethrown with no history and the row left as EXECUTING.
                history = new SchedulerTaskHistory(this) { ExecutionStart = start };
                history.CreateDatabaseRecord();

                DateTime? hardStopTime;
                var timeZone = _task.TimeZoneInfo;
                if (_task.TryGetHardStopTime(TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(start, DateTimeKind.Utc), timeZone), out hardStopTime))
                {
                    // The hard stop, given in local time, is converted to UTC and measured from
                    // start. Example: start at 10:00 UTC and a stop at 11:30 in a UTC+1 zone
                    // (10:30 UTC) give 30 minutes. A stop already passed gives zero, so the timer
                    // fires at once.
                    var stopIn = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(hardStopTime.Value, DateTimeKind.Unspecified), timeZone) - start;
                    // A one-shot timer that calls the task's Abort directly, not this job's Abort,
                    // so Cancelled stays false after a hard stop.
                    hardStop = new Timer(_ => _task.Abort(), null, stopIn > TimeSpan.Zero ? stopIn : TimeSpan.Zero, Timeout.InfiniteTimeSpan);
                }

                var processed = _task.Execute(session, progress);

                var end = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
                history.ItemsProcessedCount = processed;
                finish(end, false, history);
            }
            catch (Exception)
            {
                if (history != null)
                {
                    // Records the failure with the database end time, then rethrows so the caller
                    // still sees the exception.
                    finish(_dbContext.GetDatabaseDateTimeOffset().UtcDateTime, true, history);
                }
                throw;
            }
            finally
            {
                if (hardStop != null)
                {
                    // Stops a pending hard stop from firing after the run has ended.
                    hardStop.Dispose();
                }
                if (!_manual)
                {
                    // Unlocks on every path, using a new LockableItem built from this job rather
                    // than the one returned by TryLock.
                    new LockManager(session).TryUnlock(new LockableItem(session, this));
                }
            }
        }

        private void finish(DateTime endUTC, bool failed, SchedulerTaskHistory history)
        {
            // Cancelled or Disabled wins only when Abort set the flag and the status is Disabling
            // or CANCELLING at this point. Otherwise an aborted run falls through to the failed,
            // rescheduled or done branches.
            if (Cancelled && (JobStatus == JobStatus.Disabling || JobStatus == JobStatus.CANCELLING))
            {
                JobStatus = JobStatus == JobStatus.Disabling ? JobStatus.Disabled : JobStatus.Cancelled;
            }
            else if (failed)
            {
                // A failed run keeps its previous nextexecutionstart.
                JobStatus = JobStatus.FAILED_BELOW_THRESHOLD;
            }
            else if (!_manual && tryGetNextExecutionUTC(endUTC, false))
            {
                // The next start is searched from the end of this run, not from its start.
                dataObject.nextexecutionstart = _nextExecutionStartUTC;
                JobStatus = JobStatus.Active;
            }
            else
            {
                // Manual jobs go back to Active because they have no schedule to exhaust.
                // Scheduled jobs with no further start are Done.
                JobStatus = _manual ? JobStatus.Active : JobStatus.Done;
            }

            dataObject.latestexecutionend = endUTC;
            if (!_manual)
            {
                UpdateDatabaseRecord();
            }

            // The history gets the final status and end time even for manual runs, whose job row
            // is never written.
            history.JobStatus = JobStatus;
            history.ExecutionEnd = endUTC;
            history.UpdateDatabaseRecord();
        }

        public override string ToString()
        {
            return string.Format("{0} (Task {1}, Schedule {2})", ID, SchedulerTaskID, ScheduleID);
        }
    }
}
