/*
 * Creates, changes and removes scheduler task rows and the rows tied to them: ad-hoc execution
 * windows and schedules, schedule and user-group links, jobs, history and provider-type
 * configuration. UpdateTask and DeleteTask run as ordered chains of private helpers, each reading
 * or writing through the shared _dbContext and stamping audit entries with the shared _session.
 * The order matters because several helpers find what to delete by reading the task row or its
 * schedule links, so those rows must still exist when the helpers run. Job status changes are
 * conditional updates that move only jobs in a given current status, and GetTaskHistory lazily
 * builds display records from joined history rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.Audit;

namespace Meldanix.Core.Scheduler.Data
{
    /// <summary>
    /// Data access class responsible for performing all task, schedule, and worker pool creation, deletion, and updates.
    /// </summary>
    public partial class AdminDataAccess
    {
        /// <summary>
        /// Replaces a task's editable columns and all its links. It throws if no row has this id.
        /// Old ad-hoc items are dropped and new ones created from taskInfo, and jobs are then
        /// brought in line with the final schedule list.
        /// </summary>
        public void UpdateTask(long id, TaskInfo taskInfo)
        {
            var getResult = _dbContext.Execute(_getTaskByIdQuery, id);
            var existingDataObject = getResult.FirstOrDefault()?.GetDataObject<schedulertask>();
            if (existingDataObject == null)
            {
                throw new Exception($"Unable to find task with id ,{id} to update");
            }


            // Delete any AdHoc execution windows and schedules used. We'll re-create them at the end.
            DeleteAdHocExecutionWindowsUsedByTask(id);

            // Stays 0 when no ad-hoc window is given. In that case execwindtemplnum is not
            // overwritten below, and the value in the incoming data object is stored as is.
            long adHocExecWindowID = 0;
            if (taskInfo.AdhocExecutionWindow != null)
            {
                adHocExecWindowID = CreateAdHocExecutionWindow(taskInfo.AdhocExecutionWindow);
            }

            var task = taskInfo.DataObject;
            // The id parameter overrides whatever key the incoming data object carries, so the
            // WHERE clause and the stored row agree.
            task.schedtasknum = id;

            // Uses the database clock, converted to UTC, so timestamps do not depend on the
            // calling machine's clock.
            DateTime now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            task.updateduser = _session.User.ID;
            task.updateddate = now;

            if (taskInfo.AdhocExecutionWindow != null)
            {
                task.execwindtemplnum = adHocExecWindowID;
            }
            // Only the LogFailures bit is taken from the incoming flags, and every other bit keeps
            // its stored value. For example, stored bits A and B with LogFailures off, plus an
            // incoming value with LogFailures on and A off, are saved as A, B and LogFailures.
            var isLogFailuresEnabled = FlagUtility.IsFlagSet(task.flags, SchedulerTaskFlags.LogFailures);
            task.flags = FlagUtility.SetFlag(existingDataObject.flags, SchedulerTaskFlags.LogFailures, isLogFailuresEnabled);

            // The order of the columns here must match the order of the values passed to Execute
            // below, with the id last for the WHERE column.
            var updateTask = Update<schedulertask>
                .Set.Column(schedulertask.Columns.SCHEDTASKNAME).Equals.Value
                .Column(schedulertask.Columns.SCHEDTASKDESC).Equals.Value
                .Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value
                .Column(schedulertask.Columns.UPDATEDUSER).Equals.Value
                .Column(schedulertask.Columns.UPDATEDDATE).Equals.Value
                .Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
                .Column(schedulertask.Columns.EFFECTIVEDATESTART).Equals.Value
                .Column(schedulertask.Columns.EFFECTIVEDATEEND).Equals.Value
                .Column(schedulertask.Columns.EXECWINDTEMPLNUM).Equals.Value
                .Column(schedulertask.Columns.FLAGS).Equals.Value
                .Column(schedulertask.Columns.UTCOFFSETMINS).Equals.Value
                .Column(schedulertask.Columns.TZIDSTRING).Equals.Value
                .Where
                .Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
               .EndQuery;


            _dbContext.Execute(
                updateTask,
                task.schedtaskname,
                task.schedtaskdesc,
                task.workerpoolnum,
                task.updateduser,
                task.updateddate,
                task.schedtasktype,
                task.effectivedatestart,
                task.effectivedateend,
                task.execwindtemplnum,
                task.flags,
                task.utcoffsetmins,
                task.tzidstring,
                id
            );

            // The group audit below compares the previous row against the new values, covering
            // three cases: removed (old nonzero, new 0), moved (both nonzero and different), and
            // newly assigned (old 0, new nonzero).
            SchedulerAuditLog.CreateTaskModifiedEntry(_session, id);

            // Add/remove any audit entries for task group changes
            if (existingDataObject.workerpoolnum != 0)
            {
                if (task.workerpoolnum == 0)
                {
                    SchedulerAuditLog.CreateTaskRemovedFromTaskGroupLogEntry(_session, id, existingDataObject.workerpoolnum);
                }
                else if (existingDataObject.workerpoolnum != task.workerpoolnum)
                {
                    SchedulerAuditLog.CreateTaskAssignedToTaskGroupLogEntry(_session, id, task.workerpoolnum, existingDataObject.workerpoolnum);
                }
            }
            else if (task.workerpoolnum != 0)
            {
                SchedulerAuditLog.CreateTaskAssignedToTaskGroupLogEntry(_session, id, task.workerpoolnum, 0);
            }

            // Read from the row fetched before the update, so it holds the type the task had
            // before this call.
            var existingSchedType = (SchedulerTaskType)existingDataObject.schedtasktype;

            //If the type has changed, we need to remove the task config of the diff type
            if (existingSchedType != taskInfo.TaskType)
            {
                // Only the old type's configuration is removed. The new type's configuration is
                // written on the next line in either case.
                AdminAPI.DeleteProviderTypeTaskConfiguration(_session, existingSchedType, id);
            }

            AdminAPI.SetProviderTypeTaskConfiguration(_session, taskInfo.TaskType, id, taskInfo.ProviderTypeConfiguration);

            // Passing true replaces the task's user-group links instead of adding to them.
            SetAssignedUserGroupIdsForTask(id, taskInfo.AsignedUserGroupIDs, true);
            // This must run before SetAssignedScheduleIdsForTask. DeleteAdHocSchedulesUsedByTask
            // finds the old ad-hoc schedules through the existing task-schedule links, which the
            // next call deletes.
            var newlyCreatedScheduleIDs = CreateAdHocSchedulesForTask(id, taskInfo.AdhocSchedules, true);
            // The final link set is the named schedules plus the ids just created. A task with
            // neither ends up with no schedule links.
            SetAssignedScheduleIdsForTask(id, taskInfo.NamedScheduleIDs.Concat(newlyCreatedScheduleIDs), true);

            //Update associated jobs for schedules
            foreach (var scheduleId in taskInfo.NamedScheduleIDs.Concat(newlyCreatedScheduleIDs))
            {
                // Runs for every linked schedule, so any job for a schedule that is no longer
                // linked is not touched here and is left to the orphan cleanup that follows.
                CreateOrUpdateJobsForSchedule(scheduleId, id, null);
            }

            // Remove any old jobs
            DeleteOrphanedJobsForTask(id);
        }

        /// <summary>
        /// Touches only the updated-user and updated-date columns of one task. The schedulertask
        /// instance only carries the two values into the query.
        /// </summary>
        private void UpdateTaskLastUpdatedInfo(long taskId)
        {
            DateTime now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            schedulertask task = new schedulertask()
            {
                updateduser = _session.User.ID,
                updateddate = now
            };

            var updateTask = Update<schedulertask>
                .Set.Column(schedulertask.Columns.UPDATEDUSER).Equals.Value
                .Column(schedulertask.Columns.UPDATEDDATE).Equals.Value
                .Where
                .Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
                .EndQuery;

            _dbContext.Execute(updateTask, task.updateduser, task.updateddate, taskId);
        }

        /// <summary>
        /// With deleteExisting true the list replaces all current links, and with false it is added
        /// on top of them. Each id in the list gets one insert, so duplicates in the list are
        /// inserted as given.
        /// </summary>
        private void SetAssignedUserGroupIdsForTask(long taskId, IEnumerable<long> userGroupIdList, bool deleteExisting)
        {
            if (deleteExisting)
            {
                var deleteUsergschedulertask = Delete<usergschedulertask>
                    .Where
                    .Column(usergschedulertask.Columns.SCHEDTASKNUM)
                    .Equals
                    .Value
                    .EndQuery;

                _dbContext.Execute(deleteUsergschedulertask, taskId);
            }

            // An empty list combined with deleteExisting leaves the task with no user-group links.
            foreach (var userGroupId in userGroupIdList)
            {
                _dbContext.Insert(new usergschedulertask() { usergroupnum = userGroupId, schedtasknum = taskId }, false);
            }
        }

        /// <summary>
        /// Works like the user-group helper but on task-schedule links. It does not create or
        /// remove jobs, and callers handle that on their own.
        /// </summary>
        private void SetAssignedScheduleIdsForTask(long taskId, IEnumerable<long> scheduleIdList, bool deleteExisting)
        {
            // Delete existing schedule assignments so we can create new
            if (deleteExisting)
            {
                var deleteSchedulertaskxschedule = Delete<schedulertaskxschedule>
                    .Where
                    .Column(schedulertaskxschedule.Columns.SCHEDTASKNUM)
                    .Equals
                    .Value
                    .EndQuery;

                _dbContext.Execute(deleteSchedulertaskxschedule, taskId);
            }

            // Now add schedule assignments
            foreach (var scheduleId in scheduleIdList)
            {
                _dbContext.Insert(new schedulertaskxschedule() { schedtasknum = taskId, schedulenum = scheduleId }, false);
            }
        }

        /// <summary>
        /// Gets a list of all used schedule ids for a particular task.
        /// </summary>
        /// <param name="taskID">The ID of the task for which to retrieve used schedule ids.</param>
        /// <returns>A list of all said schedules.</returns>
        public HashSet<long> GetAssignedScheduleIdsForTask(long taskID)
        {
            // Collecting into a HashSet removes any duplicate schedule numbers the query returns.
            return _dbContext.Execute(_getScheduleIdsUsedByTaskIdQuery, taskID)
                .Select(o => o.GetDataObject<schedulertaskxschedule>().schedulenum)
                .ToHashSet();
        }

        /// <summary>
        /// Returns the new schedule ids in the same order as the input list. An empty input returns
        /// an empty list, but old ad-hoc schedules are still deleted when deleteExisting is true.
        /// </summary>
        private List<long> CreateAdHocSchedulesForTask(long taskId, IEnumerable<ScheduleInfo> adhocScheduleList, bool deleteExisting)
        {
            // Delete previously created ad-hoc schedules, so we can create fresh ones
            if (deleteExisting) DeleteAdHocSchedulesUsedByTask(taskId);

            List<long> createdIds = new List<long>();
            foreach (var scheduleInfo in adhocScheduleList)
            {
                var newScheduleId = CreateAdHocSchedule(scheduleInfo);
                createdIds.Add(newScheduleId);
            }

            return createdIds;
        }

        /// <summary>
        /// Deletes a scheduler task.
        /// </summary>
        /// <param name="id">The ID of the task to delete.</param>
        /// <returns>True, if the task was successfully deleted; otherwise, false.</returns>
        public bool DeleteTask(long id)
        {
            // 0 is passed as the workflow timer id, which only reaches the deletion audit entry.
            return DeleteTask(id, 0);
        }

        /// <summary>
        /// Deletes a scheduler task.
        /// </summary>
        /// <param name="id">The ID of the task to delete.</param>
        /// <param name="workflowTimerId">The workflow timer identifier.</param>
        /// <returns>True, if the task was successfully deleted; otherwise, false.</returns>
        public bool DeleteTask(long id, long workflowTimerId)
        {
            // A missing task is treated as already deleted. The method returns true without
            // writing an audit entry, and the code has no path that returns false.
            var result = _dbContext.Execute(_getTaskByIdQuery, id);
            var taskToDelete = result.FirstOrDefault()?.GetDataObject<schedulertask>();

            if (taskToDelete == null)
            {
                return true;
            }

            // Delete any AdHoc execution windows used
            DeleteAdHocExecutionWindowsUsedByTask(id);
            // Delete any AdHoc schedules used
            DeleteAdHocSchedulesUsedByTask(id);

            //Remove the task's schedule assignments
            var deleteTaskxShedule = Delete<schedulertaskxschedule>
                .Where
                .Column(schedulertaskxschedule.Columns.SCHEDTASKNUM)
                .Equals
                .Value
                .EndQuery;
            _dbContext.Execute(deleteTaskxShedule, id);

            // Jobs, history and user-group links all refer to the task number, so they are removed
            // before the task row itself.
            var deleteJob = Delete<schedulerjob>
                .Where
                .Column(schedulerjob.Columns.SCHEDTASKNUM)
                .Equals
                .Value
                .EndQuery;
            _dbContext.Execute(deleteJob, id);

            var deleteTaskHistory = Delete<schedulertaskhistory>
                .Where
                .Column(schedulertaskhistory.Columns.SCHEDTASKNUM)
                .Equals
                .Value
                .EndQuery;         
            _dbContext.Execute(deleteTaskHistory, id);

            var deleteUsergschedulertask = Delete<usergschedulertask>
                .Where
                .Column(usergschedulertask.Columns.SCHEDTASKNUM)
                .Equals
                .Value
                .EndQuery;
            _dbContext.Execute(deleteUsergschedulertask, id);

            // The type comes from the row read above, so the configuration removed is the one the
            // task was stored with.
            AdminAPI.DeleteProviderTypeTaskConfiguration(_session, _dbContext, (SchedulerTaskType)taskToDelete.schedtasktype, id);

            //Delete the task
            var deleteSchedulertask = Delete<schedulertask>
                .Where
                .Column(schedulertask.Columns.SCHEDTASKNUM)
                .Equals
                .Value
                .EndQuery;

            _dbContext.Execute(deleteSchedulertask, id);

            // The task name is taken from the row fetched before deletion, because the row no
            // longer exists at this point.
            SchedulerAuditLog.CreateTaskDeletedEntry(_session, id, taskToDelete.schedtaskname, workflowTimerId);

            return true;
        }

        /// <summary>
        /// Deletes all ad-hoc schedules associated with a given task.
        /// </summary>
        /// <param name="taskID">The ID of the task for which to delete all ad-hoc schedules.</param>
        private void DeleteAdHocSchedulesUsedByTask(long taskID)
        {
            var getResult = _dbContext.Execute(_getScheduleIdsUsedByTaskIdQuery, taskID);
            foreach (var scheduleID in getResult.Select(x => x.GetDataObject<schedulertaskxschedule>()))
            {
                // Each linked schedule is fetched one at a time to read its flags. A link to a
                // schedule row that no longer exists is skipped.
                var scheduleResult = _dbContext.Execute(_getScheduleByIdQuery, scheduleID.schedulenum);
                var scheduleToDelete = scheduleResult.FirstOrDefault()?.GetDataObject<schedulerschedule>();
                if (scheduleToDelete != null && FlagUtility.IsFlagSet(scheduleToDelete.flags, ScheduleFlags.AdHoc))
                {
                    DeleteSchedule(scheduleID.schedulenum, false);
                }
            }
        }

        /// <summary>
        /// Deletes any ad-hoc execution windows associated with a given task.
        /// </summary>
        /// <param name="taskID">The ID of the task for which to delete all ad-hoc execution windows.</param>
        private void DeleteAdHocExecutionWindowsUsedByTask(long taskID)
        {
            var getResult = _dbContext.Execute(_getTaskByIdQuery, taskID);
            var existingDataObject = getResult.FirstOrDefault()?.GetDataObject<schedulertask>();
            if (existingDataObject == null)
            {
                return;
            }

            // 0 means the task has no execution window. A window without the AdHoc flag is shared,
            // so it is kept.
            if (existingDataObject.execwindtemplnum != 0)
            {
                var execWindowResult = _dbContext.Execute(_getExecWindowByIDQuery, existingDataObject.execwindtemplnum);
                var execWindowToDelete = execWindowResult.FirstOrDefault()?.GetDataObject<schedexecwindtemplate>();
                if (execWindowToDelete != null && FlagUtility.IsFlagSet(execWindowToDelete.flags, ExecutionWindowFlags.AdHoc))
                {
                    DeleteExecutionWindow(existingDataObject.execwindtemplnum, false);
                }
            }
        }

        /// <summary>
        /// Clears the error state on a given task.
        /// </summary>
        /// <param name="taskId">The ID of the task for which to clear error state.</param>
        public void ClearTaskErrorState(long taskId)
        {
            //clear error state on task
            schedulerjob job = new schedulerjob()
            {
                jobstatus = (long)JobStatus.Enabled
            };

            var updateSchedulerJob = Update<schedulerjob>
                .Set.Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                .Where
                .Column(schedulerjob.Columns.SCHEDTASKNUM).Equals.Value
                .And
                .Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                .EndQuery;

            _dbContext.Execute(updateSchedulerJob, job.jobstatus, taskId, (long)JobStatus.StoppedDueToError);
            SchedulerAuditLog.CreateTaskErrorClearedLogEntry(_session, taskId);
        }

        /// <summary>
        /// Each transition is a conditional update that moves only this task's jobs whose status
        /// equals CurStatus. None of the target statuses appears as a source status in the same
        /// list, so a job changes at most once per call.
        /// </summary>
        public void EnableOrDisableTask(long taskId, bool enable)
        {
            if (enable)
            {
                // On enable, jobs stopped at run time go back to Running, and manually disabled
                // jobs go back to Enabled.
                var transitions = new[]
                {
                    new
                    {
                        CurStatus = JobStatus.DisabledAtRunTime,
                        NewStatus = JobStatus.Running,
                    },
                    new
                    {
                        CurStatus = JobStatus.ManuallyDisabled,
                        NewStatus = JobStatus.Enabled
                    }
                };

                foreach (var transition in transitions)
                {
                    schedulerjob job = new schedulerjob()
                    {
                        jobstatus = (long)transition.NewStatus
                    };

                    var updateSchedulerJob = Update<schedulerjob>
                        .Set.Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                        .Where
                        .Column(schedulerjob.Columns.SCHEDTASKNUM).Equals.Value
                        .And
                        .Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                        .EndQuery;

                    _dbContext.Execute(updateSchedulerJob, job.jobstatus, taskId, (long)transition.CurStatus);
                }

                SchedulerAuditLog.CreateTaskEnabledLogEntry(_session, taskId);
            }
            else
            {
                // On disable, running jobs become DisabledAtRunTime so they can be told apart from
                // idle jobs. Paused, Enabled and Pending jobs all become ManuallyDisabled.
                var transitions = new[]
                {
                    new
                    {
                        CurStatus = JobStatus.Running,
                        NewStatus = JobStatus.DisabledAtRunTime,
                    },
                    new
                    {
                        CurStatus = JobStatus.Paused,
                        NewStatus = JobStatus.ManuallyDisabled,
                    },
                    new
                    {
                        CurStatus = JobStatus.Enabled,
                        NewStatus = JobStatus.ManuallyDisabled,
                    },
                    new
                    {
                        CurStatus = JobStatus.Pending,
                        NewStatus = JobStatus.ManuallyDisabled,
                    }
                };

                var wasTaskRunning = false;

                foreach (var transition in transitions)
                {
                    schedulerjob job = new schedulerjob()
                    {
                        jobstatus = (long)transition.NewStatus
                    };

                    var updateSchedulerJob = Update<schedulerjob>
                        .Set.Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                        .Where
                        .Column(schedulerjob.Columns.SCHEDTASKNUM).Equals.Value
                        .And
                        .Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                        .EndQuery;

                    // The value returned by Execute is used as the number of rows changed, and
                    // only the Running transition's count feeds the audit flag.
                    var updatedCount = _dbContext.Execute(updateSchedulerJob, job.jobstatus, taskId, transition.CurStatus);

                    // For example, if one running job was moved, wasTaskRunning is true. If the
                    // task had only Enabled jobs, it stays false.
                    if (transition.CurStatus == JobStatus.Running && updatedCount > 0)
                    {
                        wasTaskRunning = true;
                    }
                }

                SchedulerAuditLog.CreateTaskDisabledLogEntry(_session, taskId, wasTaskRunning);
            }
        }

        /// <summary>
        /// Kills an in-progress task.
        /// </summary>
        /// <param name="taskId">The ID of the task to kill.</param>
        public void CancelTask(long taskId)
        {
            schedulerjob job = new schedulerjob()
            {
                jobstatus = (long)JobStatus.UserCanceled
            };

            var updateSchedulerJob = Update<schedulerjob>
                .Set.Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                .Where
                .Column(schedulerjob.Columns.SCHEDTASKNUM).Equals.Value
                .And
                .Column(schedulerjob.Columns.JOBSTATUS).Equals.Value
                .EndQuery;

            _dbContext.Execute(updateSchedulerJob, job.jobstatus, taskId, (long)JobStatus.Running);

            SchedulerAuditLog.CreateTaskCancelledLogEntry(_session, taskId);
        }

        /// <summary>
        /// Gets a list of task history items for a given task and history item count.
        /// </summary>
        /// <param name="taskID">The ID of the task for which to retrieve history.</param>
        /// <param name="maxCount">The maximum number of history items to retrieve.</param>
        /// <returns>A <see cref="TaskHistoryInfo"/> object that represents the task history information.</returns>
        public IEnumerable<TaskHistoryInfo> GetTaskHistory(long taskID, long maxCount)
        {
            // Without this permission the service, server and data source names are left empty for
            // every item.
            var canViewServiceInformation = PermissionsManager.CanUserViewServiceAndDataSourceNames(_session);

            //Add the history items
            long count = 0;
            foreach (var aggregateDataObject in _dbContext.Execute(_getTaskHistoryQuery, taskID))
            {
                var taskHistoryDataObject = aggregateDataObject.GetDataObject<schedulertaskhistory>();
                var scheduleDataObject = aggregateDataObject.GetDataObject<schedulerschedule>();
                var workerPoolDataObject = aggregateDataObject.GetDataObject<schedulerworkerpool>();
                var serviceDataObject = default(schedulerservice);

                var serviceName = string.Empty;
                var serverName = string.Empty;
                var odbcName = string.Empty;

                if (canViewServiceInformation)
                {
                    serviceDataObject = aggregateDataObject.GetDataObject<schedulerservice>();
                    if (serviceDataObject != null)
                    {
                        if (!string.IsNullOrWhiteSpace(serviceDataObject.schedservicename))
                        {
                            serviceName = serviceDataObject.schedservicename;
                        }

                        // A blank server name falls back to the machine name of the process doing
                        // the enumeration, and a blank data source falls back to this context's
                        // data source name.
                        serverName = string.IsNullOrWhiteSpace(serviceDataObject.servername) ? Environment.MachineName : serviceDataObject.servername;
                        odbcName = string.IsNullOrWhiteSpace(serviceDataObject.odbcname) ? _dbContext.DataSourceName : serviceDataObject.odbcname;
                    }
                }

                // The schedule row can be missing from the joined result, and then the name is
                // empty.
                var scheduleName = scheduleDataObject == null || string.IsNullOrWhiteSpace(scheduleDataObject.schedulename)
                    ? string.Empty
                    : scheduleDataObject.schedulename;

                yield return new TaskHistoryInfo()
                {
                    ServiceName = serviceName,
                    ServerName = serverName,
                    DataSourceName = odbcName,
                    ScheduleName = scheduleName,
                    TaskGroupName = workerPoolDataObject.workerpoolname,
                    ExecutionStart = taskHistoryDataObject.schedexecutionstart,
                    ExecutionEnd = taskHistoryDataObject.schedexecutionend,
                    ProcessedCount = taskHistoryDataObject.processedcount,
                    IsManual = taskHistoryDataObject.schedulenum == (long)SpecialScheduleIds.ForceRunSchedule,
                    ScheduleID = taskHistoryDataObject.schedulenum
                };

                // The count is incremented before the comparison. With maxCount 3, enumeration
                // stops after the third item. With maxCount 0 or a negative value the check never
                // matches, so every row is returned.
                if (maxCount == ++count)
                {
                    break;
                }
            }
        }
    }
}
