/*
 * Reads and writes the scheduler's task history, task creation data, task-to-user-group and
 * task-to-schedule links, and schedule definitions with their item rows, all through the shared
 * _dbContext and the query fields of the class. Read methods that take many task or link ids split
 * them into batches of 512, one in-clause query per batch, and merge the rows into id-to-task-list
 * dictionaries. Schedules are read as schedulerschedule rows plus scheduleitem rows and turned
 * into ScheduleInfo objects by CreateScheduleInfo. Writing a schedule inserts the schedule row
 * first and then its items, because items need the new schedule id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.Scheduler.Audit;
using Meldanix.Core.Scheduler.ScheduleTypes;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Microsoft.Extensions.Logging;
using Select = Meldanix.Data.DynamicQuery.Select;

namespace Meldanix.Core.Scheduler.Data
{
    public partial class AdminDataAccess
    {
        #region GET data
        /// <summary>
        /// Builds the history query by hand and runs it lazily: because of yield return, nothing
        /// reaches the database until the caller starts enumerating. taskGroupId 0 adds no worker
        /// pool filter, -1 matches worker pool 0, and any other value matches that pool.
        /// </summary>
        public IEnumerable<schedulertaskhistory> GetTaskHistoryRows(long taskGroupId, IEnumerable<long> taskIds, HashSet<long> onlyIncludeTaskIds,
            DateTime fromDateTime, DateTime toDateTime)
        {
            var dynamicQuery = new DynamicQuery();
            var select = Select.From<schedulertaskhistory>(null).End;
            dynamicQuery.Add(select);

            if (taskGroupId != 0)
            {
                // The -1 case compares with the constant 0 instead of a bound parameter, so it
                // selects rows with worker pool number 0.
                if (taskGroupId == -1)
                {
                    var whereClause = Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals
                        .ConstantValue(0).End;
                    dynamicQuery.Add(whereClause);

                }
                else
                {
                    var workerPoolClause = Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value.End;
                    workerPoolClause.AddParameters(taskGroupId);
                    dynamicQuery.Add(workerPoolClause);
                }
            }

            // Each task id adds its own equality clause joined with Or. An empty taskIds adds no
            // task filter at all.
            if (taskIds.Any())
            {
                foreach (var taskId in taskIds)
                {
                    var taskIdClause = Where.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Value.End;
                    taskIdClause.AddParameters(taskId);
                    dynamicQuery.Add(taskIdClause, Connector.Or);
                }
            }

            // Both date bounds are inclusive and both compare against the execution start column,
            // so a run that starts exactly at toDateTime is still returned.
            var fromDateClause = Where.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONSTART).GreaterThanEquals.Value
                .End;
            fromDateClause.AddParameters(fromDateTime);
            dynamicQuery.Add(fromDateClause);

            var toDateClauses = Where.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONSTART).LessThanEquals.Value.End;
            toDateClauses.AddParameters(toDateTime);
            dynamicQuery.Add(toDateClauses);


            var orderClause = Order.DescendingBy.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONSTART).End;
            var query = dynamicQuery.Compile();
            var result = _dbContext.Execute(query);
            // A second filter is applied in memory after the query: null onlyIncludeTaskIds keeps
            // every row, while an empty set keeps none.
            foreach (var x in result.Select(x => x.GetDataObject<schedulertaskhistory>()))
            {
                if (onlyIncludeTaskIds == null)
                {
                    yield return x;
                }
                else if (onlyIncludeTaskIds.Contains(x.schedtasknum))
                {
                    yield return x;
                }
            }
        }

        #endregion GET data

        #region GET transient data

        /// <summary>
        /// Try pattern: when no row comes back, userId is 0, timestamp is DateTime.MinValue, and
        /// the method returns false.
        /// </summary>
        public bool TryGetCreatedUserIdAndTimestampOfTask(long taskId, out long userId, out DateTime timestamp)
        {
            var row = _dbContext
                .Execute(_getCreatedUserAndTimestampForTaskQuery, new object[] { taskId })
                .FirstOrDefault()
                ?.GetDataObject<schedulertask>();
            if (row == null)
            {
                userId = 0;
                timestamp = DateTime.MinValue;
                return false;
            }

            userId = row.createduser;
            timestamp = row.createddate;
            return true;
        }

        #endregion

        #region UserGroups

        /// <summary>
        /// Returns every user group, not only the assigned ones. Groups with link rows carry the
        /// ids of the linked tasks; the others use the constructor without a list.
        /// </summary>
        public IEnumerable<NameIdAndAssignmentsInfo> GetUserGroupAssignmentsForTasks(IEnumerable<long> taskIDs)
        {
            Dictionary<long, List<long>> ugid2TaskID = new Dictionary<long, List<long>>();
            // Pairs each id with its position and groups by position / 512 to form batches. For
            // example, 1200 ids give batches of 512, 512 and 176, so three queries.
            foreach (IEnumerable<long> ids in taskIDs.Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / 512)
                .Select(x => x.Select(v => v.Value)))
            {
                InClauseList inClause = new InClauseList(ids);
                foreach (AggregateDataObject aDbRow in _dbContext.Execute(_getUserGroupsForTasksQuery,
                    new object[] { inClause }))
                {
                    usergschedulertask user2task = aDbRow.GetDataObject<usergschedulertask>();
                    // Builds the reverse map from group to tasks. Each returned link row adds one
                    // task id to the list for its group.
                    if (!ugid2TaskID.ContainsKey(user2task.usergroupnum))
                    {
                        ugid2TaskID[user2task.usergroupnum] = new List<long>();
                    }

                    ugid2TaskID[user2task.usergroupnum].Add(user2task.schedtasknum);
                }
            }

            List<NameIdAndAssignmentsInfo> userGroups = new List<NameIdAndAssignmentsInfo>();
            // Runs one query for all user groups after the link batches. The dictionary only
            // decides whether a group gets an assignment list.
            foreach (AggregateDataObject aDbRow in _dbContext.Execute(_getAllUserGroupsQuery, Array.Empty<object>()))
            {
                var userGroup = aDbRow.GetDataObject<usergroup>();
                if (ugid2TaskID.ContainsKey(userGroup.usergroupnum))
                {
                    NameIdAndAssignmentsInfo userGroupInfo = new NameIdAndAssignmentsInfo(userGroup.usergroupnum,
                        userGroup.usergroupname, ugid2TaskID[userGroup.usergroupnum]);
                    userGroups.Add(userGroupInfo);
                }
                else
                {
                    userGroups.Add(new NameIdAndAssignmentsInfo(userGroup.usergroupnum, userGroup.usergroupname));
                }
            }

            return userGroups;
        }

        /// <summary>
        /// Inserts one link row for each task and group pair, so 3 tasks and 2 groups give 6
        /// inserts. Existing links are not looked up before the insert.
        /// </summary>
        public void AssignUserGroupsToTasks(IEnumerable<long> taskIDs, IEnumerable<long> addedGroupIDs)
        {
            foreach (long taskID in taskIDs)
            {
                foreach (long userGroupID in addedGroupIDs)
                {
                    usergschedulertask user2task = new usergschedulertask();
                    user2task.schedtasknum = taskID;
                    user2task.usergroupnum = userGroupID;
                    _dbContext.Insert(user2task, false);
                }
            }
        }

        /// <summary>
        /// Batches both lists by 512 and runs one delete for each pair of batches. For example,
        /// 1000 tasks and 600 groups give 2 x 2 = 4 delete calls.
        /// </summary>
        public void RemoveUserGroupsFromTasks(IEnumerable<long> taskIDs, IEnumerable<long> removedGroupIDs)
        {
            foreach (IEnumerable<long> ids in taskIDs.Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / 512)
                .Select(x => x.Select(v => v.Value)))
            {
                InClauseList tasksClause = new InClauseList(ids);
                foreach (IEnumerable<long> groupIds in removedGroupIDs.Select((x, i) => new { Index = i, Value = x })
                    .GroupBy(x => x.Index / 512)
                    .Select(x => x.Select(v => v.Value)))
                {
                    InClauseList groupsClause = new InClauseList(groupIds);
                    _dbContext.Execute(_deleteUserGroupXTaskQuery, new object[] { tasksClause, groupsClause });
                }
            }
        }

        #endregion UserGroups

        #region Schedules

        /// <summary>
        /// Same batching and reverse mapping as the user group version. The result list comes from
        /// GetAllSchedules with its default arguments, so ad hoc schedules and schedules that
        /// GetAllSchedules skips are absent even when links to them were found.
        /// </summary>
        public IEnumerable<NameIdAndAssignmentsInfo> GetNamedSchedulesForTasks(IEnumerable<long> taskIDs)
        {
            Dictionary<long, List<long>> sch2TaskID = new Dictionary<long, List<long>>();
            foreach (IEnumerable<long> ids in taskIDs.Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / 512)
                .Select(x => x.Select(v => v.Value)))
            {
                InClauseList inClause = new InClauseList(ids);
                foreach (AggregateDataObject aDbRow in _dbContext.Execute(_getScheduleIDsForTasksQuery,
                    new object[] { inClause }))
                {
                    schedulertaskxschedule sched2task = aDbRow.GetDataObject<schedulertaskxschedule>();
                    if (!sch2TaskID.ContainsKey(sched2task.schedulenum))
                    {
                        sch2TaskID[sched2task.schedulenum] = new List<long>();
                    }

                    sch2TaskID[sched2task.schedulenum].Add(sched2task.schedtasknum);
                }
            }

            List<NameIdAndAssignmentsInfo> namedSchedules = new List<NameIdAndAssignmentsInfo>();
            foreach (ScheduleInfo schedule in GetAllSchedules())
            {
                if (sch2TaskID.ContainsKey(schedule.ID))
                {
                    NameIdAndAssignmentsInfo scheduleInfo =
                        new NameIdAndAssignmentsInfo(schedule.ID, schedule.Name, sch2TaskID[schedule.ID]);
                    namedSchedules.Add(scheduleInfo);
                }
                else
                {
                    namedSchedules.Add(new NameIdAndAssignmentsInfo(schedule.ID, schedule.Name));
                }
            }

            return namedSchedules;
        }

        /// <summary>
        /// For each task and schedule pair, the link row is inserted first and jobs are then
        /// created or updated for that pair, one call per pair.
        /// </summary>
        public void AssignSchedulesToTasks(IEnumerable<long> taskIDs, IEnumerable<long> addedScheduleIDs)
        {
            foreach (long taskID in taskIDs)
            {
                foreach (long scheduleID in addedScheduleIDs)
                {
                    schedulertaskxschedule schedule2task = new schedulertaskxschedule();
                    schedule2task.schedtasknum = taskID;
                    schedule2task.schedulenum = scheduleID;
                    _dbContext.Insert(schedule2task, false);

                    CreateOrUpdateJobsForSchedule(scheduleID, taskID, null);
                }
            }
        }

        /// <summary>
        /// For each pair of 512-id batches, the task-schedule link rows are deleted first. The
        /// scheduler job rows for the same task and schedule combinations are then deleted with the
        /// same two in-clauses.
        /// </summary>
        public void RemoveSchedulesFromTasks(IEnumerable<long> taskIDs, IEnumerable<long> removedScheduleIDs)
        {
            foreach (IEnumerable<long> ids in taskIDs.Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / 512)
                .Select(x => x.Select(v => v.Value)))
            {
                InClauseList tasksClause = new InClauseList(ids);
                foreach (IEnumerable<long> scheduleIds in removedScheduleIDs.Select((x, i) => new { Index = i, Value = x })
                    .GroupBy(x => x.Index / 512)
                    .Select(x => x.Select(v => v.Value)))
                {
                    InClauseList schedulesClause = new InClauseList(scheduleIds);
                    _dbContext.Execute(_deleteScheduleXTaskQuery, new object[] { tasksClause, schedulesClause });
                    _dbContext.Execute(_deleteSchedulerJobForTaskAndSchedQuery,
                        new object[] { tasksClause, schedulesClause });
                }
            }
        }

        #endregion Schedules


        #region GetInfoObjects

        /// <summary>
        /// Creator and updater names come from the cached user info for the session's data source,
        /// and become empty strings when the user is not found. Each item row is then mapped by its
        /// schedule type to an item info object.
        /// </summary>
        private ScheduleInfo CreateScheduleInfo(schedulerschedule dbSchedule, IEnumerable<scheduleitem> dbItemList)
        {
            var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName);
            var createdUser = userInfoProvider.Find(dbSchedule.createduser);
            var updatedUser = userInfoProvider.Find(dbSchedule.updateduser);
            var infoObject =
                new ScheduleInfo(
                    dbSchedule,
                    createdUser == null ? string.Empty : createdUser.DisplayName,
                    updatedUser == null ? string.Empty : updatedUser.DisplayName);

            // The time check runs once, based on the type of the first item only. Mixed-type lists
            // are already rejected in GetAllSchedules, but GetScheduleByID passes its rows without
            // that check.
            var first = true;
            foreach (var dbScheduleItem in dbItemList)
            {
                var scheduleType = (ScheduleType)dbScheduleItem.scheduletype;
                if (first)
                {
                    if (scheduleType == ScheduleType.SpecificWeekdaysOfMonth || scheduleType == ScheduleType.SpecificDaysOfYear || scheduleType == ScheduleType.SpecificDate)
                    {
                        VerifyAllItemsHaveSameTime(dbSchedule, dbItemList);
                    }

                    first = false;
                }

                switch (scheduleType)
                {
                    case ScheduleType.EveryNMinutes:
                        infoObject.AddItem(new ScheduleItemEveryNMinutesInfo(dbScheduleItem));
                        break;
                    case ScheduleType.EveryNHours:
                        infoObject.AddItem(new ScheduleItemEveryNHoursInfo(dbScheduleItem));
                        break;
                    case ScheduleType.EveryNDays:
                        infoObject.AddItem(new ScheduleItemEveryNDaysInfo(dbScheduleItem));
                        break;
                    case ScheduleType.EveryNBusinessDays:
                        infoObject.AddItem(new ScheduleItemEveryNBusinessDaysInfo(dbSchedule.wcalnum, dbScheduleItem));
                        break;
                    case ScheduleType.SpecificDaysOfWeek:
                        infoObject.AddItem(new ScheduleItemDaysOfWeekInfo(dbScheduleItem));
                        break;
                    case ScheduleType.SpecificDaysOfMonth:
                        infoObject.AddItem(new ScheduleItemDaysOfMonthInfo(dbScheduleItem));
                        break;
                    case ScheduleType.SpecificWeekdaysOfMonth:
                        infoObject.AddItem(new ScheduleItemWeekdaysOfMonthInfo(dbScheduleItem));
                        break;
                    // One SpecificDaysOfYear row expands into one annual date entry per execution
                    // date, all at the row's hour and minute. The February last-day flag adds its
                    // own entry on top.
                    case ScheduleType.SpecificDaysOfYear:
                        var specificDaysOfYear = new SpecificDaysOfYear(dbScheduleItem);
                        foreach (var date in specificDaysOfYear.GetExecutionDates())
                        {
                            infoObject.AddItem(new ScheduleItemAnnualDateInfo(date.Month, date.Day,
                                dbScheduleItem.executeat.Hour, dbScheduleItem.executeat.Minute));
                        }

                        if (FlagUtility.IsFlagSet(dbScheduleItem.febdays2, DayOfMonthFlags.FebLastday))
                        {
                            infoObject.AddItem(new ScheduleItemAnnualDateInfo(dbScheduleItem.executeat.Hour,
                                dbScheduleItem.executeat.Minute));
                        }

                        // The count covers all items already in infoObject, not just those added
                        // from this row. The row-based constructor is used only when nothing has
                        // been added so far.
                        if (infoObject.Items.Count == 0)
                        {
                            infoObject.AddItem(new ScheduleItemAnnualDateInfo(dbScheduleItem));
                        }

                        break;
                    case ScheduleType.SpecificDate:
                        infoObject.AddItem(new ScheduleItemSpecificDateInfo(dbScheduleItem));
                        break;
                    // One row with an unknown type makes the whole call throw. Inside
                    // GetAllSchedules that also ends the enumeration for the caller.
                    default:
                        throw new Exception("Unsupported schedule type: " + scheduleType);
                }
            }

            return infoObject;
        }


        /// <summary>
        /// Loads every scheduleitem row once and groups them by schedule number into a dictionary,
        /// then yields schedules lazily. Ad hoc schedules are left out unless includeAdhoc is true.
        /// </summary>
        public IEnumerable<ScheduleInfo> GetAllSchedules(bool includeAdhoc = false)
        {
            var id2ScheduleItemList = _dbContext.Execute(_getAllScheduleItemsQuery, Array.Empty<object>())
                .GroupBy(o => o.GetDataObject<scheduleitem>().schedulenum,
                    o => o.GetDataObject<scheduleitem>())
                .ToDictionary(o => o.Key, o => o.ToList());


            foreach (var v in _dbContext.Execute(_getAllSchedulesQuery, Array.Empty<object>())
                .Select(x => x.GetDataObject<schedulerschedule>()))
            {
                if (includeAdhoc || !FlagUtility.IsFlagSet(v.flags, ScheduleFlags.AdHocSchedule))
                {
                    // A schedule with no item rows, or with items of more than one type, is logged
                    // as an error and skipped rather than failing the whole listing.
                    if (!id2ScheduleItemList.TryGetValue(v.schedulenum, out List<scheduleitem> list))
                    {
                        Utilities.Log(LogLevel.Error,
                            "Error: Schedule id {0} does not contain any items (scheduleitem rows)",
                            v.schedulenum);
                        continue;
                    }

                    if (list.Select(o => o.scheduletype).Distinct().Count() > 1)
                    {
                        Utilities.Log(LogLevel.Error,
                            "Error: Schedule id {0} contains different type of schedule items",
                            v.schedulenum);
                        continue;
                    }

                    yield return CreateScheduleInfo(v, list);
                }
            }
        }

        /// <summary>
        /// Returns null when no schedule row exists. There is no ad hoc filter or mixed-type check
        /// here, and a schedule without items yields a ScheduleInfo with no items.
        /// </summary>
        public ScheduleInfo GetScheduleByID(long id)
        {
            var scheduleRecord = _dbContext
                .Execute(_getScheduleByIdQuery, new object[] { id })
                .FirstOrDefault()
                ?.GetDataObject<schedulerschedule>();
            if (scheduleRecord != null)
            {
                var scheduleRecords = _dbContext
                    .Execute(_getAllItemsForScheduleQuery, new object[] { id })
                    .Select(x => x.GetDataObject<scheduleitem>());
                return CreateScheduleInfo(scheduleRecord, scheduleRecords);
            }

            return null;
        }

        #endregion GetInfoObjects

        #region General Schedules

        /// <summary>
        /// ignoreID 0 checks all schedules. Any other value uses the query variant that also takes
        /// the id, for checks made while that schedule is being edited.
        /// </summary>
        public bool IsScheduleNameInUse(string name, long ignoreID)
        {
            if (ignoreID != 0)
            {
                return _dbContext.Execute(_scheduleNameInUse_IgnoreIDQuery, new object[] { name, ignoreID }).Any();
            }

            return _dbContext.Execute(_scheduleNameInUseQuery, new object[] { name }).Any();
        }

        /// <summary>
        /// Try pattern: name is an empty string and the result is false when no row is found.
        /// </summary>
        public bool TryGetScheduleName(long id, out string name)
        {
            var scheduleRecord = _dbContext
                .Execute(_getScheduleNameQuery, new object[] { id })
                .FirstOrDefault()
                ?.GetDataObject<schedulerschedule>();
            if (scheduleRecord != null)
            {
                name = scheduleRecord.schedulename;
                return true;
            }

            name = string.Empty;
            return false;
        }

        #endregion General Schedules

        #region Serialize Schedules


        /// <summary>
        /// Normal schedules get the ad hoc flag cleared and an audit entry.
        /// </summary>
        public long CreateSchedule(ScheduleInfo info)
        {
            return CreateSchedule(info, false);
        }

        /// <summary>
        /// Ad hoc schedules get the ad hoc flag set and no audit entry, which also keeps them out
        /// of the default GetAllSchedules listing.
        /// </summary>
        public long CreateAdHocSchedule(ScheduleInfo info)
        {
            return CreateSchedule(info, true);
        }

        /// <summary>
        /// Works on info.DataObject in place, so the caller's object receives the stamped fields.
        /// Created and updated stamps share one database UTC time and the session user. Status is
        /// set to 1 and both effective dates to BelviZaEmptyTime.Value.
        /// </summary>
        private long CreateSchedule(ScheduleInfo info, bool isAdHoc)
        {
            var dbSchedule = info.DataObject;
            dbSchedule.effectivedatestart = BelviZaEmptyTime.Value;
            dbSchedule.effectivedateend = BelviZaEmptyTime.Value;
            dbSchedule.schedulestatus = 1;
            dbSchedule.wcalnum = info.CalendarID;
            DateTime nowUTCTime = GetUTCDatabaseTime(_dbContext.DataSourceName);
            dbSchedule.createduser = _session.User.ID;
            dbSchedule.createddate = nowUTCTime;
            dbSchedule.updateduser = _session.User.ID;
            dbSchedule.updateddate = nowUTCTime;
            dbSchedule.flags =
                FlagUtility.SetFlag(dbSchedule.flags, ScheduleFlags.AdHocSchedule,
                    isAdHoc);
            _dbContext.Insert(dbSchedule, false);
            // The id is read from the object after the insert and used for the audit entry and for
            // every item row, so the schedule row must be inserted before its items.
            long scheduleid = dbSchedule.schedulenum;

            if (!isAdHoc)
            {
                SchedulerAuditLog.CreateScheduleCreatedEntry(_session, scheduleid);
            }

            CreateScheduleItems(scheduleid, info);
            return scheduleid;
        }

        /// <summary>
        /// All annual-date items are merged into a single SpecificDaysOfYear row. Its time of day
        /// comes from the first annual item; later annual items only set date flags. For example,
        /// Mar 1, Jul 4 and Dec 25 at 08:30 produce one row at 08:30 with three date flags. Every
        /// other item becomes its own row, inserted as it is met.
        /// </summary>
        private void CreateScheduleItems(long scheduleid, ScheduleInfo info)
        {
            SpecificDaysOfYear specificDaysOfYear = null;
            foreach (var item in info.Items)
            {
                if (item is ScheduleItemAnnualDateInfo annualDateInfo)
                {
                    if (specificDaysOfYear == null)
                    {
                        specificDaysOfYear = new SpecificDaysOfYear(new scheduleitem
                        {
                            schedulenum = scheduleid,
                            scheduletype = (long)ScheduleType.SpecificDaysOfYear,
                            executeat = BelviZaEmptyTime.Value.Add(annualDateInfo.DateTime.TimeOfDay)
                        });
                    }

                    specificDaysOfYear.SetFlagsForDateFromDateTime(annualDateInfo.DateTime, annualDateInfo.IsLastDayOfFeb);
                    continue;
                }

                CreateScheduleItem(scheduleid, item);
            }

            // The merged annual row is inserted after the loop, once all date flags are set.
            if (specificDaysOfYear != null)
            {
                CreateScheduleItem(specificDaysOfYear);
            }
        }

        /// <summary>
        /// Converts the info item into its row and sets the schedule number before the insert.
        /// </summary>
        private void CreateScheduleItem(long scheduleID, ScheduleItemBaseInfo scheduleItem)
        {
            scheduleitem dbScheduleItem = scheduleItem.ToDataObject();
            dbScheduleItem.schedulenum = scheduleID;
            _dbContext.Insert(dbScheduleItem, false);
        }

        /// <summary>
        /// The row already carries its schedule number from CreateScheduleItems, so it is inserted
        /// as built.
        /// </summary>
        private void CreateScheduleItem(SpecificDaysOfYear specificdaysofyearitem)
        {
            _dbContext.Insert(specificdaysofyearitem.DataObject, false);
        }


        #endregion Serialize Schedules
    }
}
