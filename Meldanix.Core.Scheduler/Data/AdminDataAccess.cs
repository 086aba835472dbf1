/*
 * Reads and writes scheduler administration data (audit log entries, names for selection lists,
 * services, scan process timers and task groups) through one DatabaseContext held for the object's
 * lifetime. GetAuditLog builds a dynamic query from a filter, converts event dates between UTC and
 * the caller's time zone, and resolves names for every referenced id. It takes names from the log
 * rows first and falls back to current records through UpdateId2NameDictionary. The task group
 * methods pair lookups with updates. DeleteTaskGroup must read the tasks that point to a group
 * before it clears those links, deletes the group and writes one audit entry per affected task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Flags;

using Meldanix.Core.Scheduler.Audit;

using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Select = Meldanix.Data.DynamicQuery.Select;

using FenteLor;

using Meldanix.Types;


namespace Meldanix.Core.Scheduler.Data
{
    public partial class AdminDataAccess
    {
        /// <summary>
        /// Every query and update in this class runs through this context, so all of an instance's
        /// work targets one data source.
        /// </summary>
        private readonly DatabaseContext _dbContext;
        /// <summary>
        /// In the code here the session is read only when DeleteTaskGroup writes its audit entries.
        /// </summary>
        private readonly Session _session;

        #region Constructors

        /// <summary>
        /// Opens a new context on the session's data source, so the instance does not share a
        /// connection context with any other object.
        /// </summary>
        public AdminDataAccess(Session session)
        {
            _session = session;
            _dbContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// Uses a context supplied by the caller, so this object's work goes through that same
        /// context.
        /// </summary>
        public AdminDataAccess(DatabaseContext context, Session session)
        {
            _session = session;
            _dbContext = context;
        }

        public AdminDataAccess(Session session, TransactionScope transactionScope)
        {
            _session = session;
            _dbContext = new DatabaseContext(session.DataSourceName);
        }
        #endregion

        /// <summary>
        /// Returns the current UTC time from the data source
        /// </summary>
        /// <param name="dataSourceName">data source name</param>
        /// <returns>the current UTC time from the data source</returns>
        public static DateTime GetUTCDatabaseTime(string dataSourceName)
        {
            // A new context is built on each call, and the time comes from the database server
            // rather than the local clock, so callers comparing against stored UTC values use the
            // same clock as the data.
            DatabaseContext dbContext = new DatabaseContext(dataSourceName);
            return dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
        }
        

        /// <summary>
        /// Compares only hour and minute, so seconds are ignored. Items at 09:30:15 and 09:30:45
        /// both map to 09:30 and pass, while 09:30 and 10:00 give two distinct times and throw. An
        /// empty list gives a count of 0 and passes. dbSchedule is used only for the message.
        /// </summary>
        private void VerifyAllItemsHaveSameTime(schedulerschedule dbSchedule, IEnumerable<scheduleitem> dbItemList)
        {
            if (dbItemList.Select(o => new TimeSpan(o.executeat.Hour, o.executeat.Minute, 0)).Distinct().Count() > 1)
            {
                throw new Exception(string.Format("Schedule id {0} has specific date items with different times", dbSchedule.schedulenum));
            }
        }

        public AuditLogInfo GetAuditLog(AuditLogFilter filter, TimeZoneInfo timeZoneInfo, System.Threading.CancellationToken cancellation)
        {
            // The range is whole local days converted to UTC. FromDate 3rd and ToDate 5th give a
            // start of local midnight on the 3rd and an end of local midnight on the 6th.
            DateTime fromDate = SchedulerCommonUtils.LocalToUTCDateTime(filter.FromDate.Date, timeZoneInfo);
            // The upper bound is exclusive (LessThan below), so adding one day includes the full
            // last day without also taking rows from midnight of the following day.
            DateTime toDate = SchedulerCommonUtils.LocalToUTCDateTime(filter.ToDate.Date.AddDays(1), timeZoneInfo);

            DynamicQuery query = new DynamicQuery();
            var select = Select.From(new schedulerauditlog()).End;
            // The two Value placeholders are filled in order by the fromDate and toDate arguments
            // passed to Execute later, so these two Adds must stay in this order.
            var fromToDateWhereFrom = Where.Column(schedulerauditlog.Columns.EVENTDATE).GreaterThanEquals.Value.End;
            var fromToDateWhereTo = Where.Column(schedulerauditlog.Columns.EVENTDATE).LessThan.Value.End;
            query.Add(select);
            query.Add(fromToDateWhereFrom);
            query.Add(fromToDateWhereTo);
            if (!filter.IsAllEventTypes)
            {
                // The event type conditions are wrapped in parentheses and joined with Or, which
                // gives (type = A OR type = B). They then combine with the date conditions as one
                // group instead of mixing with them.
                query.AddWhereLeftParenthesis();
                bool isFirstItem = true;
                foreach (var eventType in filter.EventTypes)
                {
                    var where = Where.Column(schedulerauditlog.Columns.EVENTTYPE).Equals.ConstantValue((int)eventType).End;
                    if (isFirstItem)
                    {
                        query.Add(where);
                        isFirstItem = false;
                    }
                    else
                    {
                        query.Add(where, Connector.Or);
                    }
                }
                query.AddWhereRightParenthesis();

            }

            // ItemID 0 means any item of the chosen kind, expressed as the id column not equal to
            // 0. Any other value selects one item. An ItemType with no case here adds no item
            // condition.
            switch (filter.ItemType)
            {
                case AuditLogFilter.ItemTypeEnum.Task:
                    {
                        var whereRule = filter.ItemID == 0
                            ? Where.Column(schedulerauditlog.Columns.SCHEDTASKNUM).NotEquals.ConstantValue(0).End
                            : Where.Column(schedulerauditlog.Columns.SCHEDTASKNUM).Equals.ConstantValue(filter.ItemID).End;
                        query.Add(whereRule);

                        break;
                    }
                case AuditLogFilter.ItemTypeEnum.Schedule:
                    {
                        var whereRule = filter.ItemID == 0
                            ? Where.Column(schedulerauditlog.Columns.SCHEDULENUM).NotEquals.ConstantValue(0).End
                            : Where.Column(schedulerauditlog.Columns.SCHEDULENUM).Equals.ConstantValue(filter.ItemID).End;
                        query.Add(whereRule);
                        break;
                    }
                case AuditLogFilter.ItemTypeEnum.ExecutionWindow:
                    {
                        var whereRule = filter.ItemID == 0
                            ? Where.Column(schedulerauditlog.Columns.EXECWINDTEMPLNUM).NotEquals.ConstantValue(0).End
                            : Where.Column(schedulerauditlog.Columns.EXECWINDTEMPLNUM).Equals.ConstantValue(filter.ItemID).End;
                        query.Add(whereRule);

                        break;
                    }
            }

            // Ascending event number keeps the rows in event order. That order also matters in the
            // loop below, where a later row's name overwrites an earlier one for the same id.
            query.Add(Order.AscendingBy.Column(schedulerauditlog.Columns.SCHEDEVENTNUM).End);

            var compiledQuery = query.Compile();

            // These id sets collect every id referenced by the returned rows. They drive the
            // lookups after the loop.
            HashSet<long> requiredTaskIds = new HashSet<long>();
            HashSet<long> requiredScheduleIds = new HashSet<long>();
            HashSet<long> requiredExecWndIds = new HashSet<long>();
            HashSet<long> requiredWorkerPoolIds = new HashSet<long>();
            HashSet<long> requiredUserIds = new HashSet<long>();

            // Id-to-name maps filled first from names stored in the log rows themselves and then
            // completed from current records. They are handed to AuditLogInfo unchanged.
            Dictionary<long, string> taskId2Name = new Dictionary<long, string>();
            Dictionary<long, string> scheduleId2Name = new Dictionary<long, string>();
            Dictionary<long, string> execWndId2Name = new Dictionary<long, string>();
            Dictionary<long, string> workerPoolId2Name = new Dictionary<long, string>();
            Dictionary<long, string> userId2Name = new Dictionary<long, string>();

            List<schedulerauditlog> dbResults = new List<schedulerauditlog>();

            foreach (var dbObject in _dbContext.Execute(compiledQuery, fromDate, toDate).Select(x => x.GetDataObject<schedulerauditlog>()))
            {
                // Event dates are shifted into the caller's time zone before being returned.
                // Results therefore show local times even though filtering was done in UTC.
                dbObject.eventdate = SchedulerCommonUtils.UTCToLocalDateTime(dbObject.eventdate, timeZoneInfo);

                requiredTaskIds.Add(dbObject.schedtasknum);
                requiredScheduleIds.Add(dbObject.schedulenum);
                requiredExecWndIds.Add(dbObject.execwindtemplnum);
                requiredWorkerPoolIds.Add(dbObject.workerpoolnum);
                requiredUserIds.Add(dbObject.usernum);

                // Negative task ids take their names from SchedulerSystemTasks in localized form
                // instead of from the log row.
                if (dbObject.schedtasknum < 0)
                {
                    // this is a system task
                    SchedulerSystemTasks.GetLocalizedNameAndDescription(dbObject.schedtasknum, out string name, out _);
                    taskId2Name[dbObject.schedtasknum] = name;
                }
                else
                {
                    // Only the name that belongs to the event's own type is taken from the row. A
                    // task event records the task name but not the schedule name, so other ids
                    // referenced by the row stay unnamed here and are looked up afterwards.
                    switch (dbObject.eventtype)
                    {
                        case (int)AuditLogEventType.TaskEvent:
                            taskId2Name[dbObject.schedtasknum] = dbObject.schedtaskname;
                            break;
                        case (int)AuditLogEventType.ScheduleEvent:
                            scheduleId2Name[dbObject.schedulenum] = dbObject.schedulename;
                            break;
                        case (int)AuditLogEventType.ExecutionWindowEvent:
                        {
                            execWndId2Name[dbObject.execwindtemplnum] = dbObject.execwindtemplname;
                                break;
                        }
                    }
                }

                dbResults.Add(dbObject);
            }

            // Id 0 appears on rows that have no item of that kind. Removing it keeps the lookups
            // below from querying for it.
            requiredTaskIds.Remove(0);
            requiredScheduleIds.Remove(0);
            requiredExecWndIds.Remove(0);
            requiredWorkerPoolIds.Remove(0);
            requiredUserIds.Remove(0);

            TaskContext context = new TaskContext(this);

            // Ids already named from log rows are skipped. For those, the name recorded at event
            // time is kept rather than the current one.
            UpdateId2NameDictionary(requiredTaskIds, taskId2Name, id => context.GetTask(id), o => o.schedtaskname);
            UpdateId2NameDictionary(requiredScheduleIds, scheduleId2Name, id => context.GetSchedule(id), o => o.schedulename);
            UpdateId2NameDictionary(requiredExecWndIds, execWndId2Name, id => context.GetExecWnd(id), o => o.execwindtemplname);
            UpdateId2NameDictionary(requiredWorkerPoolIds, workerPoolId2Name, id => context.GetTaskGroup(id), o => o.workerpoolname);

            // User names never come from the log rows. Every user id is resolved through the
            // cached provider for this data source.
            CachedUserInfoProvider userProv = CachedUserInfoProvider.GetCachedUserInfo(_dbContext.DataSourceName);
            UpdateId2NameDictionary(requiredUserIds, userId2Name, id => userProv.Find(id), o => o.DisplayName);


            return new AuditLogInfo(dbResults, taskId2Name, scheduleId2Name, execWndId2Name, workerPoolId2Name, userId2Name);
        }

        private void UpdateId2NameDictionary<Tdataobject>(HashSet<long> idList, Dictionary<long, string> id2Name, Func<long, Tdataobject> fnGetDataObjectById, Func<Tdataobject, string> fnGetName)
        {
            // Only ids not yet in the map are looked up. Adding to id2Name while iterating is
            // allowed because the enumeration runs over idList, not the dictionary. idList is a
            // set, so each id is added at most once and Add cannot meet a duplicate key.
            foreach (long id in idList.Where(o => !id2Name.ContainsKey(o)))
            {
                var dbObject = fnGetDataObjectById.Invoke(id);
                // When no object is found for an id, the id is left out of the map rather than
                // given an empty name, so callers must handle a missing key.
                if (dbObject != null)
                {
                    id2Name.Add(id, fnGetName.Invoke(dbObject));
                }
            }
        }

        public IEnumerable<IdNamePair> GetTaskSelectionForAuditLog()
        {
            // This is an iterator, so the query runs only when the result is enumerated and runs
            // again on each enumeration.
            var dbTaskList = _dbContext.Execute(_getAllTasksQuery)
                                       .Select(x => x.GetDataObject<schedulertask>());
            foreach (var dbTask in dbTaskList)
            {
                // The name is read after this call, so any change the call makes to the row shows
                // in the returned pair.
                updateSystemSchedulerTaskNameAndDescription(dbTask);
                yield return new IdNamePair(dbTask.schedtasknum, dbTask.schedtaskname);
            }
        }

        public IEnumerable<IdNamePair> GetScheduleSelectionForAuditLog()
        {
            var dbList = _dbContext.Execute(_getSchedulesIdAndNameQuery)
                                       .Select(x => x.GetDataObject<schedulerschedule>());

            foreach (var item in dbList)
            {
                // Schedules flagged as being deleted are left out of the selection list.
                if (!FlagUtility.IsFlagSet(item.flags, ScheduleFlags.ScheduleBeingDeleted))
                {
                    yield return new IdNamePair(item.schedulenum, item.schedulename);
                }
            }
        }

        public IEnumerable<IdNamePair> GetExecutionWindowsSelectionForAuditLog()
        {
            var dbList = _dbContext.Execute(_getExecWndsIdAndNameQuery)
                                       .Select(x => x.GetDataObject<schedexecwindtemplate>());

            foreach (var item in dbList)
            {
                // Execution windows flagged as being deleted are left out, the same way as
                // schedules above.
                if (!FlagUtility.IsFlagSet(item.flags, ExecutionWindowFlags.ExecutionWindowBeingDeleted))
                {
                    yield return new IdNamePair(item.execwindtemplnum, item.execwindtemplname);
                }
            }
        }

        public List<long> GetTaskIdsAssignedToWorkflowTimer(long workflowTimerId)
        {
            // The workflow timer id is the query's only parameter. Each returned row is read as a
            // schedulertask, and only its task number is kept.
            var rows = _dbContext.Execute(_getWorkflowTaskIdsUsingWorkflowTimerQuery,workflowTimerId);
            List<long> timerIdsUsingThisWftimer = new List<long>();
            foreach (var row in rows)
            {
                var task = row.GetDataObject<schedulertask>();
                timerIdsUsingThisWftimer.Add(task.schedtasknum);
            }
            return timerIdsUsingThisWftimer;
        }

        #region Service Methods

        public IEnumerable<schedulerservice> GetAllServices()
        {
            // The Select is deferred, so rows are converted only when the caller enumerates the
            // result.
            return _dbContext.Execute(_getAllServicesQuery).
                                        Select(x => x.GetDataObject<schedulerservice>());
        }

        public bool TryGetServiceName(long serviceId, out string name)
        {
            // The null-conditional operator gives null when the query returns no row, which leads
            // to the false branch.
            var dbObj = _dbContext.Execute(_getServiceNameByIdQuery, serviceId)
                                  .FirstOrDefault()?
                                  .GetDataObject<schedulerservice>();
            if (dbObj != null)
            {
                name = dbObj.schedservicename;
                return true;
            }


            // On failure the out value is an empty string rather than null.
            name = string.Empty;
            return false;
        }
        #endregion
        #region SPTimer Methods
        /// <summary>
        /// Get an element list of all Scan Process Timers. The list also includes the Name of the SPTimer's parent Status Step and its Schedule Task's
        /// </summary>
        /// <returns>An ElementList containing all Scan Process Timers and relevant information to the SPTimer</returns>
        public ElementList GetAllSPTimers()
        {
            // Each result row joins a timer with its task, status step and scan process. The four
            // data objects below are all read from the same row.
            var dbSPTimerResults = _dbContext.Execute(_getSPTimersAndRelatedSPNamesAndSSNamesQuery);
            
            ElementList taskList = new ElementList();

            foreach(var result in dbSPTimerResults)
            {
                sptimer sptimer = result.GetDataObject<sptimer>();
                spschedulertask sptask = result.GetDataObject<spschedulertask>();
                statusstep sstep = result.GetDataObject<statusstep>();
                scanprocessxsq ssscanprocessxsq = result.GetDataObject<scanprocessxsq>();

                // The element keys are fixed strings that consumers read back by name, so renaming
                // a key changes what callers receive.
                Element taskInfo = new Element();
                taskInfo["sptimernum"] = sptimer.sptimernum;
                taskInfo["sptimername"] = sptimer.sptimername;
                taskInfo["parenttype"] = sptimer.parenttype;
                taskInfo["parentnum"] = sptimer.parentnum;
                taskInfo["displayorder"] = sptimer.displayorder;
                taskInfo["active"] = sptimer.active;
                taskInfo["obblobnum"] = sptimer.obblobnum;
                taskInfo["statusname"] = sstep.statusname;
                taskInfo["processname"] = ssscanprocessxsq.processname;
                taskInfo["schedtasknum"] = sptask.schedtasknum;
                taskList.Add(taskInfo);
            }
            return taskList;
        }

        /// <summary>
        /// Retrieves an element that contains information about a Scan Process Timer with the specified id
        /// </summary>
        /// <param name="taskId">The id of the task we want to return</param>
        /// <returns>An element that contains information about a Scan Process Timer with the specified id</returns>
        public Element GetSPTimerByID(long taskId)
        {
            var dbResult = _dbContext.Execute(_getSPTimerAndRelatedSPNameAndSSNameByIDQuery, taskId).FirstOrDefault();

            // Populate the element to return
            Element taskInfo = new Element();

            // When no row matches, an empty Element is returned rather than null. Callers can only
            // tell this case apart by the missing keys.
            if (dbResult != null)
            {
                sptimer dbSPTimer = dbResult.GetDataObject<sptimer>();
                spschedulertask sptask = dbResult.GetDataObject<spschedulertask>();
                statusstep sstep = dbResult.GetDataObject<statusstep>();
                scanprocessxsq ssscanprocessxsq = dbResult.GetDataObject<scanprocessxsq>();

                taskInfo["sptimernum"] = dbSPTimer.sptimernum;
                taskInfo["sptimername"] = dbSPTimer.sptimername;
                taskInfo["parenttype"] = dbSPTimer.parenttype;
                taskInfo["parentnum"] = dbSPTimer.parentnum;
                taskInfo["displayorder"] = dbSPTimer.displayorder;
                taskInfo["active"] = dbSPTimer.active;
                taskInfo["obblobnum"] = dbSPTimer.obblobnum;
                taskInfo["statusname"] = sstep.statusname;
                taskInfo["processname"] = ssscanprocessxsq.processname;
                taskInfo["schedtasknum"] = sptask.schedtasknum;
            }

            return taskInfo;
        }
        #endregion
        #region TaskGroup Methods

        public bool TryGetTaskGroupName(long taskGroupId, out string name)
        {
            // The pattern matches TryGetServiceName: no row gives false with an empty name.
            var obj = _dbContext.Execute(_getTaskGroupNameByIdQuery, taskGroupId)
                                .FirstOrDefault()?
                                .GetDataObject<schedulerworkerpool>();

            if (obj != null)
            {
                name = obj.workerpoolname;
                return true;
            }

            name = string.Empty;
            return false;
        }

        public IEnumerable<TaskGroupInfo> GetAllTaskGroups()
        {
            var dbTaskGroupList = _dbContext.Execute(_getAllTaskGroupsQuery)
                                       .Select(x => x.GetDataObject<schedulerworkerpool>());
            // This is an iterator, so the query runs on enumeration and not when the method is
            // called.
            foreach (var dbTaskGroup in dbTaskGroupList)
            {
                yield return new TaskGroupInfo(dbTaskGroup);
            }
        }
        public TaskGroupInfo GetTaskGroup(long taskGroupID)
        {
            var dbTaskGroup = _dbContext.Execute(_getTaskGroupByIDQuery, taskGroupID)
                                       .FirstOrDefault()?
                                       .GetDataObject<schedulerworkerpool>();

            // Returns null, not an empty object, when no group has this id.
            return (dbTaskGroup == null) ? null : new TaskGroupInfo(dbTaskGroup);

        }

        public bool IsValidTaskGroupId(long taskGroupId)
        {
            return _dbContext.Execute(_getTaskGroupByIDQuery, taskGroupId).Any();
        }

        // returns true if there is another task group with the same name
        public bool IsTaskGroupNameInUse(string name, long ignoreID)
        {
            // An ignoreID of 0 checks every group, as when a new name has no id yet. Any other
            // value excludes that group so a group can keep its own name on update.
            return ignoreID != 0
                ? _dbContext.Execute(_taskGroupNameInUse_IgnoreIDQuery, name, ignoreID).Any()
                : _dbContext.Execute(_taskGroupNameInUseQuery, name).Any();
        }

        // returns true if a task references this task group
        public bool IsTaskGroupInUse(long id)
        {
            // just get the first task that has a reference to this task group.For the error message.
            var dbTask = _dbContext.Execute(_isTaskGroupInUseByTaskQuery, id)
                                   .FirstOrDefault()?
                                   .GetDataObject<schedulertask>();
            // Only whether a task was found is returned, even though the query yields the first
            // referencing task.
            return (dbTask != null);

        }
        public long CreateTaskGroup(TaskGroupInfo taskGroupInfo)
        {
            var dbTaskGroup = new schedulerworkerpool()
            {
                workerpoolname = taskGroupInfo.Name
            };

            // The new group's id is the workerpoolnum value on dbTaskGroup after Insert, and that
            // value is returned as the result.
            _dbContext.Insert(dbTaskGroup, false);

            return dbTaskGroup.workerpoolnum;
        }
        public void UpdateTaskGroup(long id, TaskGroupInfo taskGroupInfo)
        {
            var dbTaskGroup = _dbContext.Execute(_getTaskGroupByIDQueryQuery, id)
                                      .FirstOrDefault()?
                                      .GetDataObject<schedulerworkerpool>();

            // Throws when the id matches no group, so the update below runs only against a group
            // that exists.
            if (dbTaskGroup == null)
            {
                throw new Exception("Unable to find task group with id ," + id + " to update");
            }

            var taskGroupToUpdate = new schedulerworkerpool()
            {
                workerpoolname = taskGroupInfo.Name
            };

            IModifierQuery updateQuery = Update<schedulerworkerpool>.Set
                                                                    .Column(schedulerworkerpool.Columns.WORKERPOOLNAME).Equals.Value
                                                                    .Where.Column(schedulerworkerpool.Columns.WORKERPOOLNUM).Equals.Value.EndQuery;
            
            // Arguments bind to the two Value placeholders in order: the new name for the Set and
            // then the id for the Where.
            _dbContext.Execute(updateQuery, taskGroupToUpdate.workerpoolname, id);
        }

        public void DeleteTaskGroup(long id)
        {
            // The referencing tasks are read here, before the update below sets their group number
            // to 0. Reading afterwards would find none.
            var dbTaskList = _dbContext.Execute(_isTaskGroupInUseByTaskQuery, id);

            // ToArray runs the query now. Left deferred, it would run after the update and return
            // an empty list.
            long[] affectedTasks  = dbTaskList.Select(x => x.GetDataObject<schedulertask>().schedtasknum).ToArray();

            // remove it from each task that may point to it 
            var tempTask = new schedulertask {workerpoolnum = 0 };        
            var sqlSetWorkerPoolNumOnTasks = Update<schedulertask>.Set
                                                                    .Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value
                                                                    .Where.Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value.EndQuery;
            // The first argument is the 0 written into WORKERPOOLNUM and the second is the id
            // matched in the Where, so every task pointing at this group is cleared.
            _dbContext.Execute(sqlSetWorkerPoolNumOnTasks, tempTask.workerpoolnum, id);

            // also remove it from each job (job is copy of task) that may point to it
            foreach (var taskId in affectedTasks)
            {
                // The last-updated info is stamped only on tasks captured before the clear.
                UpdateTaskLastUpdatedInfo(taskId);
            }
            var tempJob = new schedulerjob { workerpoolnum = 0 };
            var sqlSetWorkerPoolNumOnJobs = Update<schedulerjob>.Set
                                                                    .Column(schedulerjob.Columns.WORKERPOOLNUM).Equals.Value
                                                                    .Where.Column(schedulerjob.Columns.WORKERPOOLNUM).Equals.Value.EndQuery;
            // Jobs holding this group number are cleared in the same way as tasks.
            _dbContext.Execute(sqlSetWorkerPoolNumOnJobs, tempJob.workerpoolnum, id);

            var sqlDelete = Delete<schedulerworkerpool>.Where.Column(schedulerworkerpool.Columns.WORKERPOOLNUM).Equals.ConstantValue(id).EndQuery;
            
           // The group row is deleted only after tasks and jobs no longer refer to it.
           _dbContext.Execute(sqlDelete);

            foreach(var taskId in affectedTasks)
            {
                // One audit entry is written per affected task, after the delete, and this is the
                // only place the session field is used.
                SchedulerAuditLog.CreateTaskRemovedFromTaskGroupLogEntry(this._session, taskId, id);
            }
        }
        #endregion
    }
}
