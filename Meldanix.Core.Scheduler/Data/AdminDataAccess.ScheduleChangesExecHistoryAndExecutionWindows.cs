using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.Scheduler.Audit;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Workflow.Shared.ItemEnumerableExtensions;
using SchemaPds = FenteLor;

namespace Meldanix.Core.Scheduler.Data
{
    public partial class AdminDataAccess
    {
        #region Modify database operations

        /// <summary>
        /// <para>Update (copy info into schedulerschedule row) SchedulerSchedule record with scheduleId id.</para>
        /// </summary>
        /// <param name="id">PK of schedule record to update</param>
        /// <param name="info">ScheduleInfo containing information to update</param>
        public void UpdateSchedule(long id, ScheduleInfo info)
        {
            // The original row is read first because the flags in info are not trusted for the ad
            // hoc check; the stored flags decide whether audit entries are written.
            SchemaPds.schedulerschedule origSchedule = _dbContext.Execute(_getScheduleByIdQuery, id).FirstOrDefault()?.GetDataObject<SchemaPds.schedulerschedule>();

            // An unknown id is ignored silently: no update, no job refresh and no audit entry.
            if (origSchedule == null) return;

            //Store off flags so we don't audit log adhoc schedule updates
            bool isAdHoc = FlagUtility.IsFlagSet(origSchedule.flags, ScheduleFlags.AdHoc);

            //Update the schedule table with the new changes
            SchemaPds.schedulerschedule schedule = info.DataObject;
            // The timestamp comes from the database clock in UTC rather than the local machine, so
            // updated dates stay comparable across servers.
            DateTime utcTimestamp = GetUTCDatabaseTime(_dbContext.DataSourceName);
            schedule.updateduser = _session.User.ID;
            schedule.updateddate = utcTimestamp;

            // Flags are not in the SET list, so a schedule cannot change between ad hoc and
            // regular through this update.
            IModifierQuery updateSchedQuery = Update<SchemaPds.schedulerschedule>
                .Set.Column(SchemaPds.schedulerschedule.Columns.SCHEDULENAME).Equals.Value
                .Column(SchemaPds.schedulerschedule.Columns.SCHEDULEDESC).Equals.Value
                .Column(SchemaPds.schedulerschedule.Columns.WCALNUM).Equals.Value
                .Column(SchemaPds.schedulerschedule.Columns.UPDATEDUSER).Equals.Value
                .Column(SchemaPds.schedulerschedule.Columns.UPDATEDDATE).Equals.Value
            .Where.Column(SchemaPds.schedulerschedule.Columns.SCHEDULENUM).Equals.Value.EndQuery;
            // The update only reports success through the affected-row count; items are replaced
            // only when exactly one schedule row changed, so a vanished or duplicated key leaves
            // the existing items untouched.
            if (_dbContext.Execute(updateSchedQuery, schedule.schedulename, schedule.scheduledesc, schedule.wcalnum, schedule.updateduser, schedule.updateddate, id) == 1)
            {
                //Delete any schedule items and add new ones
                IModifierQuery deleteSchedItemsQuery = Delete<SchemaPds.scheduleitem>.Where
                    .Column(SchemaPds.scheduleitem.Columns.SCHEDULENUM).Equals.Value.EndQuery;
                // Items are deleted before CreateScheduleItems runs so the schedule ends up with
                // exactly the item set in info, never a mix of old and new rows.
                _dbContext.Execute(deleteSchedItemsQuery, id);
                CreateScheduleItems(id, info);
            }

            //When a schedule is updated all jobs using the association will have to be updated.
            CreateOrUpdateJobsForSchedule(id, 0, (tid, sid, isScheduleAdhoc) =>
            {
                //Log this update for audit logging
                if (!isScheduleAdhoc)
                {
                    // The callback receives the task id and schedule id for every job touched, so
                    // one audit entry is written per affected task and schedule pair, skipped for
                    // ad hoc schedules.
                    SchedulerAuditLog.CreateTaskScheduleModifiedLogEntry(_session,
                        tid,
                        sid);
                }
            });

            // Linked jobs are refreshed even when the row update matched nothing; only this
            // schedule-level audit entry depends on the ad hoc flag.
            if (isAdHoc == false)
            {
                SchedulerAuditLog.CreateScheduleModifiedEntry(_session, id);
            }
        }

        /// <summary>
        /// Deletes Schedule from database
        /// </summary>
        /// <param name="id">Primary key of schedule</param>
        /// <param name="disassociateFromTasks">TRUE to also remove associations to tasks, false to leave</param>
        public bool DeleteSchedule(long id, bool disassociateFromTasks = true)
        {
            // Returns false for an unknown id before anything is deleted, so callers can tell a
            // missing schedule from a failed delete.
            SchemaPds.schedulerschedule schedule = _dbContext.Execute(_getScheduleByIdQuery, id).FirstOrDefault()?.GetDataObject<SchemaPds.schedulerschedule>();

            if (schedule == null) return false;

            //Store off flags so we don't audit log adhoc schedule deletions
            bool isAdHoc = FlagUtility.IsFlagSet(schedule.flags, ScheduleFlags.AdHoc);

            // With disassociateFromTasks false the association rows stay in place while the
            // schedule itself is still deleted below.
            if (disassociateFromTasks)
            {
                //If we will be disassociating from tasks, we first need to get a list of all
                //the tasks used by this association so that we can update the last updated
                //information on those tasks
                var inSchedulers = new InClauseList(id.AsEnumerable());
                // Task ids must be collected before the association rows are removed; afterwards
                // the link from schedule to task is gone and the tasks could not be found.
                long[] taskIds = _dbContext.Execute(
                    _isSchedulesInUseByTaskQuery, inSchedulers)
                    .Select(o => o.GetDataObject<SchemaPds.schedulertaskxschedule>().schedtasknum)
                    .ToArray();

                //Remove the entries
                IModifierQuery deleteAssociationsQuery = Delete<SchemaPds.schedulertaskxschedule>.Where
                    .Column(SchemaPds.schedulertaskxschedule.Columns.SCHEDULENUM).Equals.Value.EndQuery;
                _dbContext.Execute(deleteAssociationsQuery, id);

                //Indicate that the task associated to the deleted schedule was changed
                foreach (long taskId in taskIds)
                {
                    // Each formerly linked task gets its last-updated user and time refreshed,
                    // because losing a schedule counts as a change to the task.
                    UpdateTaskLastUpdatedInfo(taskId);
                }
            }

            IModifierQuery deleteScheduleQuery = Delete<SchemaPds.schedulerschedule>.Where
                .Column(SchemaPds.schedulerschedule.Columns.SCHEDULENUM).Equals.Value.EndQuery;
            // Items and jobs are removed only when the schedule row was actually deleted; a zero
            // count returns false and leaves them as they were.
            if (_dbContext.Execute(deleteScheduleQuery, id) != 0)
            {
                IModifierQuery deleteScheduleItemsQuery = Delete<SchemaPds.scheduleitem>.Where
                    .Column(SchemaPds.scheduleitem.Columns.SCHEDULENUM).Equals.Value.EndQuery;
                _dbContext.Execute(deleteScheduleItemsQuery, id);

                //Delete jobs associated with this schedule
                IModifierQuery deleteScheduleJobsQuery = Delete<SchemaPds.schedulerjob>.Where
                    .Column(SchemaPds.schedulerjob.Columns.SCHEDULENUM).Equals.Value.EndQuery;
                _dbContext.Execute(deleteScheduleJobsQuery, id);

                if (isAdHoc == false)
                {
                    // The name is taken from the row read before deletion, since the row no longer
                    // exists at this point.
                    SchedulerAuditLog.CreateScheduleDeletedEntry(_session, id, schedule.schedulename);
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Query database operations

        /// <summary>
        /// On a missing schedule the out values are 0 and DateTime.MinValue and the result is
        /// false; callers must check the return value before using them.
        /// </summary>
        public bool TryGetCreatedUserIdAndTimestampOfSchedule(long scheduleId, out long userId,
            out DateTime timestamp)
        {
            SchemaPds.schedulerschedule createdUserSchedule =
                _dbContext.Execute(_getCreatedUserAndTimestampForScheduleQuery, scheduleId)
                    .FirstOrDefault()?.GetDataObject<SchemaPds.schedulerschedule>();
            if (createdUserSchedule == null)
            {
                userId = 0;
                timestamp = DateTime.MinValue;
                return false;
            }

            userId = createdUserSchedule.createduser;
            timestamp = createdUserSchedule.createddate;
            return true;
        }

        /// <summary>
        /// Get a list of task exec history generated within the specified dates
        /// </summary>
        /// <param name="timeZoneInfo"></param>
        /// <param name="taskGroupID"></param>
        /// <param name="startDate">Start date, inclusive</param>
        /// <param name="endDate">End date, inclusive</param>
        /// <returns></returns>
        public ElementList GetTaskExecHistoryForDateRange(
            TimeZoneInfo timeZoneInfo, long taskGroupID, DateTime startDate, DateTime endDate)
        {
            var list = new ElementList();

            // Both bounds are converted from the caller's time zone to UTC because history is
            // compared against UTC timestamps in the query.
            DateTime startDateUTC =
                SchedulerCommonUtils.LocalToUTCDateTime(startDate, timeZoneInfo);
            DateTime endDateUTC =
                SchedulerCommonUtils.LocalToUTCDateTime(endDate, timeZoneInfo);

            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> items;
            // A task group id of -1 means all task groups; any other value filters by that group.
            if (taskGroupID == -1)
            {
                items = _dbContext.Execute(
                    _getTaskHistoryDateRangeQuery, startDateUTC, endDateUTC);
            }
            else
            {
                items = _dbContext.Execute(
                    _getTaskHistoryDateRangeForTaskGroupQuery, taskGroupID, startDateUTC, endDateUTC);
            }

            foreach (Meldanix.Data.StaticQuery.AggregateDataObject o in items)
            {
                SchemaPds.schedulertaskhistory history = o.GetDataObject<SchemaPds.schedulertaskhistory>();
                SchemaPds.schedulerschedule schedule = o.GetDataObject<SchemaPds.schedulerschedule>();
                SchemaPds.schedulertask task = o.GetDataObject<SchemaPds.schedulertask>();
                // Task name and description are adjusted before being copied into the element, so
                // system tasks show their adjusted text.
                updateSystemSchedulerTaskNameAndDescription(task);

                Element item = new Element();
                // Each element carries the history entry id plus its schedule and task ids and
                // names and the start and end of the run.
                item["ID"] = history.sthistentrynum;
                item["ScheduleID"] = schedule.schedulenum;
                item["ScheduleName"] = schedule.schedulename;
                item["TaskID"] = task.schedtasknum;
                item["TaskName"] = task.schedtaskname;
                item["StartTime"] = history.schedexecutionstart;
                item["EndTime"] = history.schedexecutionend;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Get a list of task exec history generated before the specified date
        /// </summary>
        /// <param name="timeZoneInfo"></param>
        /// <param name="taskGroupID"></param>
        /// <param name="endDate">End date, inclusive</param>
        /// <returns></returns>
        public ElementList GetTaskExecHistoryBeforeDate(TimeZoneInfo timeZoneInfo, long taskGroupID, DateTime endDate)
        {
            var list = new ElementList();

            // Only the upper bound is converted to UTC; there is no lower bound.
            DateTime endDateUtc = SchedulerCommonUtils.LocalToUTCDateTime(endDate, timeZoneInfo);

            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> items;
            if (taskGroupID == -1)
            {
                items = _dbContext.Execute(_getTaskHistoryBeforeDateQuery, endDateUtc);
            }
            else
            {
                items = _dbContext.Execute(_getTaskHistoryBeforeDateForTaskGroupQuery, taskGroupID, endDateUtc);
            }

            foreach (var aggregateDataObject in items)
            {
                SchemaPds.schedulertaskhistory history = aggregateDataObject.GetDataObject<SchemaPds.schedulertaskhistory>();
                SchemaPds.schedulerschedule schedule = aggregateDataObject.GetDataObject<SchemaPds.schedulerschedule>();
                SchemaPds.schedulertask task = aggregateDataObject.GetDataObject<SchemaPds.schedulertask>();
                updateSystemSchedulerTaskNameAndDescription(task);

                Element item = new Element();
                item["ID"] = history.sthistentrynum;
                item["ScheduleID"] = schedule.schedulenum;
                item["ScheduleName"] = schedule.schedulename;
                item["TaskID"] = task.schedtasknum;
                item["TaskName"] = task.schedtaskname;
                item["StartTime"] = history.schedexecutionstart;
                item["EndTime"] = history.schedexecutionend;
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Get a list of all task exec history
        /// </summary>
        /// <param name="taskGroupID"></param>
        /// <returns></returns>
        public ElementList GetAllTaskExecHistory(long taskGroupID)
        {
            var list = new ElementList();

            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> items;
            if (taskGroupID == -1)
            {
                // With -1 every history row is returned, with no date limit.
                items = _dbContext.Execute(_getAllTaskHistoryQuery);
            }
            else
            {
                items = _dbContext.Execute(_getAllTaskHistoryForTaskGroupQuery, taskGroupID);
            }

            foreach (var o in items)
            {
                SchemaPds.schedulertaskhistory history = o.GetDataObject<SchemaPds.schedulertaskhistory>();
                SchemaPds.schedulerschedule schedule = o.GetDataObject<SchemaPds.schedulerschedule>();
                SchemaPds.schedulertask task = o.GetDataObject<SchemaPds.schedulertask>();
                updateSystemSchedulerTaskNameAndDescription(task);

                Element item = new Element();
                item["ID"] = history.sthistentrynum;
                item["ScheduleID"] = schedule.schedulenum;
                item["ScheduleName"] = schedule.schedulename;
                item["TaskID"] = task.schedtasknum;
                item["TaskName"] = task.schedtaskname;
                item["StartTime"] = history.schedexecutionstart;
                item["EndTime"] = history.schedexecutionend;
                list.Add(item);
            }

            return list;
        }

        #endregion

        #region Modify History

        /// <summary>
        /// Delete task exec history, between the given dates inclusive for the 
        /// given task group
        /// </summary>
        /// <param name="taskGroupID"></param>
        /// <param name="timeZoneInfo"></param>
        /// <param name="startDate">Start date, inclusive</param>
        /// <param name="endDate">End date, inclusive</param>
        public bool DeleteTaskExecHistoryForDateRange(long taskGroupID,
            TimeZoneInfo timeZoneInfo, DateTime startDate, DateTime endDate)
        {
            DateTime startDateUTC =
                SchedulerCommonUtils.LocalToUTCDateTime(startDate, timeZoneInfo);
            DateTime endDateUTC =
                SchedulerCommonUtils.LocalToUTCDateTime(endDate, timeZoneInfo);

            // Here -1 selects the query without a task group filter; the result is true only when
            // at least one row was deleted.
            if (taskGroupID != -1)
            {
                return _dbContext.Execute(_deleteTaskGroupTaskExecHistoryForDateRangeQuery,
                    startDateUTC, endDateUTC, taskGroupID) > 0;
            }
            else
            {
                // Both dates are inclusive; an empty range or no matching rows returns false
                // rather than throwing.
                return _dbContext.Execute(_deleteTaskExecHistoryForDateRangeQuery,
                    startDateUTC, endDateUTC) > 0;
            }
        }

        /// <summary>
        /// Delete task exec history, before the given date for the given task group
        /// </summary>
        /// <param name="taskGroupID"></param>
        /// <param name="timeZoneInfo"></param>
        /// <param name="endDate">End date, inclusive</param>
        public bool DeleteTaskExecHistoryBefore(long taskGroupID,
            TimeZoneInfo timeZoneInfo, DateTime endDate)
        {
            DateTime endDateUTC =
                SchedulerCommonUtils.LocalToUTCDateTime(endDate, timeZoneInfo);

            if (taskGroupID != -1)
            {
                // The parameter order differs from the date-range delete: the task group id comes
                // first here.
                return _dbContext.Execute(_deleteTaskGroupTaskExecHistoryBeforeQuery,
                    taskGroupID, endDateUTC) > 0;
            }
            else
            {
                return _dbContext.Execute(_deleteTaskExecHistoryBeforeQuery,
                    endDateUTC) > 0;
            }
        }

        /// <summary>
        /// Delet all task exec history for the given task group (or all task groups)
        /// </summary>
        /// <param name="taskGroupID"></param>
        public long DeleteAllTaskExecHistory(long taskGroupID)
        {
            // Unlike the other deletes this returns the raw row count, so 0 means nothing matched.
            long numRowsAffected;
            if (taskGroupID != -1)
            {
                numRowsAffected = _dbContext.Execute(_deleteAllTaskHistoryForTaskGroupIDQuery, taskGroupID);
            }
            else
            {
                numRowsAffected = _dbContext.Execute(_deleteAllTaskHistoryForAllTaskGroupsQuery);
            }

            return numRowsAffected;
        }


        #endregion

        #region ExecutionWindow queries

        /// <summary>
        /// Gets all execution windows stored in the execution window table, except for adhoc execution windows
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ExecutionWindowInfo> GetAllExecutionWindows()
        {
            //Grab all execution window items into a list that we'll link to the execution windows below
            var id2ExecWndItemList = _dbContext.Execute(_getAllExecWindowItemsQuery).GroupBy(o => o.GetDataObject<SchemaPds.schedexecutionwindow>().execwindtemplnum, o => o.GetDataObject<SchemaPds.schedexecutionwindow>()).ToDictionary(o => o.Key, o => o.ToList());

            // Creator and updater names are resolved through the cached user provider for this
            // data source; unknown users become empty strings.
            CachedUserInfoProvider cachedUserInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName);

            var items = _dbContext.Execute(_getAllExecWindowsQuery);
            foreach (SchemaPds.schedexecwindtemplate execwnd in items.Select(x => x.GetDataObject<SchemaPds.schedexecwindtemplate>()))
            {
                // Ad hoc windows are skipped, so only regular windows are listed.
                if (FlagUtility.IsFlagSet(execwnd.flags, ExecutionWindowFlags.AdHoc) == false)
                {
                    UserInfo createUser = cachedUserInfoProvider.Find(execwnd.createduser);
                    UserInfo updatedUser = cachedUserInfoProvider.Find(execwnd.updateduser);

                    List<SchemaPds.schedexecutionwindow> execWndItem;
                    if (!id2ExecWndItemList.TryGetValue(execwnd.execwindtemplnum, out execWndItem))
                    {
                        // Every listed window must have at least one item row; a window without
                        // items stops the enumeration with an exception, after earlier windows
                        // have already been yielded.
                        throw new Exception(
                            String.Format(
                                "Execution window id {0}, does not contain any items (schedexecutionwindow rows)",
                                execwnd.execwindtemplnum));
                    }
                    yield return new ExecutionWindowInfo(execwnd, execWndItem,
                          createUser == null ? string.Empty : createUser.DisplayName, updatedUser == null ? string.Empty : updatedUser.DisplayName);
                }
            }
        }

        /// <summary>
        /// Get a execution window from the database based on its id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ExecutionWindowInfo GetExecutionWindowByID(long id)
        {
            // Returns null for an unknown id; ad hoc windows are not filtered out here.
            SchemaPds.schedexecwindtemplate execWnd = _dbContext.Execute(_getExecWindowByIDQuery, id).FirstOrDefault()?.GetDataObject<SchemaPds.schedexecwindtemplate>();
            if (execWnd != null)
            {
                //Get list of execution window items so it can be included in the execution window info
                IEnumerable<SchemaPds.schedexecutionwindow> execWndItems = _dbContext.Execute(_getAllItemsForExecWindowQuery, id).Select(x => x.GetDataObject<SchemaPds.schedexecutionwindow>());

                CachedUserInfoProvider cachedUserInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName);
                UserInfo createUser = cachedUserInfoProvider.Find(execWnd.createduser);
                UserInfo updatedUser = cachedUserInfoProvider.Find(execWnd.updateduser);

                return new ExecutionWindowInfo(execWnd, execWndItems,
                    createUser == null ? string.Empty : createUser.DisplayName, updatedUser == null ? string.Empty : updatedUser.DisplayName);
            }

            return null;
        }

        /// <summary>
        /// Get the name of the execution window based on its id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public bool TryGetExecutionWindowName(long id, out string name)
        {
            SchemaPds.schedexecwindtemplate execWnd =
                _dbContext.Execute(_getExecWndNameQuery, id)
                    .FirstOrDefault()?.GetDataObject<SchemaPds.schedexecwindtemplate>();
            if (execWnd != null)
            {
                name = execWnd.execwindtemplname;
                return true;
            }

            // A missing window yields an empty name and false.
            name = string.Empty;
            return false;
        }

        #endregion

        #region ExecutionWindow modification operations
        /// <summary>
        ///  Creates a non AdHoc Execution window and all its items from the info passed in and stores them in the database and returns the newly created execution-window ID.
        /// </summary>
        /// <param name="info">Container to store execWindow and execWindowItem data</param>
        /// <returns>ID of the new created execution window</returns>
        public long CreateExecutionWindow(ExecutionWindowInfo info)
        {
            return CreateExecutionWindow(info, false);
        }

        /// <summary>
        /// Creates an AdHoc Execution window and all its items from the info passed in and stores them in the database and returns the newly created execution-window ID.
        /// </summary>
        /// <param name="info">Container to store execWindow and execWindowItem data</param>
        /// <returns>ID of the new created execution window</returns>
        public long CreateAdHocExecutionWindow(ExecutionWindowInfo info)
        {
            return CreateExecutionWindow(info, true);
        }

        private long CreateExecutionWindow(ExecutionWindowInfo info, bool isAdHoc)
        {
            //Create the new object, make sure the ID is reset
            SchemaPds.schedexecwindtemplate execwindow = info.DataObject;
            // The id is reset to 0 so the insert assigns a new key; execwindtemplnum is read back
            // after Insert as the new window id.
            execwindow.execwindtemplnum = 0;

            //Get the UTC timestamp from the database
            DateTime utcTimestamp = GetUTCDatabaseTime(_dbContext.DataSourceName);

            //Set user and timestamp info
            execwindow.createduser = _session.User.ID;
            execwindow.createddate = utcTimestamp;
            execwindow.updateduser = _session.User.ID;
            execwindow.updateddate = utcTimestamp;

            //Set the flags
            execwindow.flags = FlagUtility.SetFlag(execwindow.flags, ExecutionWindowFlags.AdHoc, isAdHoc);

            // The window row must be inserted before its items, since each item is stamped with
            // the id it receives.
            _dbContext.Insert(execwindow);

            //Get the new ID
            long execWindowID = execwindow.execwindtemplnum;

            if (isAdHoc == false)
            {
                // The created entry is written only for regular windows, before the items are
                // added.
                SchedulerAuditLog.CreateExecutionWindowCreatedEntry(_session, execWindowID);
            }

            //Add items to the created execution window
            foreach (ExecutionWindowItemInfo execWndItem in info.Items)
            {
                SchemaPds.schedexecutionwindow item = execWndItem.DataObject;

                //Match the new execution window ID to the item
                item.execwindtemplnum = execWindowID;

                //Insert the item into the database
                _dbContext.Insert(item);
            }

            return execWindowID;
        }

        /// <summary>
        /// Updates a execution window based on the information contained in the ExecutionWindowInfo object
        /// </summary>
        /// <param name="id">PK Id of execution window to update</param>
        /// <param name="info">Class with updated information to be saved to the database</param>
        /// <remarks>
        /// All existing execution window items are deleted and the new ones are inserted into the database
        /// </remarks>
        public void UpdateExecutionWindow(long id, ExecutionWindowInfo info)
        {
            SchemaPds.schedexecwindtemplate origExecWindow =
                _dbContext.Execute(_getExecWindowByIDQuery, id)
                    .FirstOrDefault()?.GetDataObject<SchemaPds.schedexecwindtemplate>();

            if (origExecWindow == null) return;

            //Store off flags so we don't audit log adhoc execution windows
            bool isAdHoc = FlagUtility.IsFlagSet(origExecWindow.flags, ExecutionWindowFlags.AdHoc);

            //Update the execution window table with the new changes
            SchemaPds.schedexecwindtemplate execWindow = info.DataObject;
            // The id argument overrides any id in info, so the update always targets the requested
            // row.
            execWindow.execwindtemplnum = id;

            //Get the UTC timestamp from the database
            DateTime utcTimestamp = GetUTCDatabaseTime(_dbContext.DataSourceName);

            //Set user and timestamp info
            execWindow.updateduser = _session.User.ID;
            execWindow.updateddate = utcTimestamp;

            IModifierQuery updateSchedQuery = Update<SchemaPds.schedexecwindtemplate>
                .Set.Column(SchemaPds.schedexecwindtemplate.Columns.EXECWINDTEMPLNAME).Equals.Value
                .Column(SchemaPds.schedexecwindtemplate.Columns.EXECWINDTEMPLDESC).Equals.Value
                .Column(SchemaPds.schedexecwindtemplate.Columns.FLAGS).Equals.Value
                .Column(SchemaPds.schedexecwindtemplate.Columns.UPDATEDUSER).Equals.Value
                .Column(SchemaPds.schedexecwindtemplate.Columns.UPDATEDDATE).Equals.Value
            .Where
            .Column(SchemaPds.schedexecwindtemplate.Columns.EXECWINDTEMPLNUM).Equals.Value.EndQuery;
            // Items are replaced only when exactly one window row was updated; unlike the schedule
            // update, the flags column is written from info here.
            if (_dbContext.Execute(updateSchedQuery, execWindow.execwindtemplname, execWindow.execwindtempldesc, execWindow.flags, execWindow.updateduser, execWindow.updateddate, id) == 1)
            {
                //Delete any execution window items and add new ones
                IModifierQuery deleteExecWindowItemsQuery = Delete<SchemaPds.schedexecutionwindow>.Where
                    .Column(SchemaPds.schedexecutionwindow.Columns.EXECWINDTEMPLNUM).Equals.Value.EndQuery;
                // All old items are deleted before the new ones are inserted, so the window ends
                // up with exactly the items in info.
                _dbContext.Execute(deleteExecWindowItemsQuery, id);


                //Insert execWindow items into the execution window
                foreach (ExecutionWindowItemInfo execWindowItem in info.Items)
                {
                    SchemaPds.schedexecutionwindow item = execWindowItem.DataObject;
                    item.execwindtemplnum = id;
                    _dbContext.Insert(item);
                }
            }

            //Find any tasks which use this execution window and update their last updated information
            var taskIDsUsingExecWndTemplate = new HashSet<long>();
            // A HashSet removes duplicate task ids so each task is processed once.
            taskIDsUsingExecWndTemplate.AddRange(
                _dbContext.Execute(_getAllTaskIdsUsingExecutionWindowQuery, id)
                    .Select(o => o.GetDataObject<SchemaPds.schedulertask>().schedtasknum));

            var loggedTaskIdList = new HashSet<long>();
            foreach (var tid in taskIDsUsingExecWndTemplate)
            {
                //Get id of all the schedules associated with task
                var schedIDsUsedByTask = new HashSet<long>();
                schedIDsUsedByTask.AddRange(
                    _dbContext.Execute(_getAllScheduleIdsUsedByTaskQuery, tid)
                        .Select(o => o.GetDataObject<SchemaPds.schedulertaskxschedule>().schedulenum));
                foreach (var sid in schedIDsUsedByTask)
                {
                    //Update all jobs associated to this execution window and task
                    CreateOrUpdateJobsForSchedule(sid, tid,
                        (taskId, schedId, isScheduleAdhoc) =>
                        {
                            // A task can have several schedules and jobs, but loggedTaskIdList
                            // ensures only one execution-window audit entry is written per task.
                            if (!loggedTaskIdList.Contains(taskId))
                            {
                                //Log this update for audit logging
                                SchedulerAuditLog.CreateTaskExecutionWindowModifiedLogEntry(_session,
                                    taskId,
                                    id);
                                loggedTaskIdList.Add(taskId);
                            }
                        });
                }
            }

            // The ad hoc state comes from the flags stored before the update, not from the flags
            // just written.
            if (isAdHoc == false)
            {
                SchedulerAuditLog.CreateExecutionWindowModifiedEntry(_session, id);
            }

        }

        #endregion

    }
}
