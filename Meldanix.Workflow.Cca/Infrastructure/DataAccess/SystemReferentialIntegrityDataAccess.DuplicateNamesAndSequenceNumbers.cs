/*
 * Detects and repairs two kinds of conflict in workflow data: items that share a name, and task
 * list entries that share a sequence number. The finders run a stored query once per scope id,
 * once per chunk of ids, or once overall. They map the returned rows to ItemIdAndName records or
 * to bare task list ids. The rename methods take ItemIdAndName records, keep the first item of
 * each same-named group and give the others a "(n)" suffix. ResequenceTaskLists renumbers the
 * entries of each given task list, and every method opens its own DatabaseContext on
 * _dataSourceName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess
    {
        #region GetTaskListsScopedToSystemTaskContainingDuplicateNames

        /// <summary>
        /// Runs the duplicate-name query once for each system task id and appends the matches in
        /// input order, each tagged ItemKind.TaskList. An empty id sequence runs no query and
        /// yields an empty array.
        /// </summary>
        public ItemIdAndName[] GetTaskListsScopedToSystemTaskContainingDuplicateNames(IEnumerable<long> inSystemTaskIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTaskLists = new List<ItemIdAndName>();
            foreach (var systemTaskId in inSystemTaskIds)
            {
                var systemTaskTasks = db.Execute(_getTaskListsScopedToSystemTaskContainingDuplicateNamesQuery, systemTaskId);
                if (systemTaskTasks.Any())
                {
                    duplicateTaskLists.AddRange(
                        systemTaskTasks.Select(o =>
                        {
                            // Each row is read as a tasklist, so the query's rows must map to that
                            // type; only its number and name are kept.
                            var taskList = o.GetDataObject<tasklist>();
                            return new ItemIdAndName(taskList.tasklistnum, taskList.tasklistname, ItemKind.TaskList);
                        }));
                }
            }
            return duplicateTaskLists.ToArray();
        }


        /// <summary>
        /// Same shape as the system task variant, keyed by system event ids. Matches from all
        /// events land in one flat array, so the result does not record which event a task list
        /// came from.
        /// </summary>
        public ItemIdAndName[] GetTaskListsScopedToSystemEventContainingDuplicateNames(IEnumerable<long> inSystemEventIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTaskLists = new List<ItemIdAndName>();
            foreach (var systemEventId in inSystemEventIds)
            {
                var systemEventTasks = db.Execute(_getTaskListsScopedToSystemEventContainingDuplicateNamesQuery, systemEventId);
                if (systemEventTasks.Any())
                {
                    duplicateTaskLists.AddRange(
                        systemEventTasks.Select(o =>
                        {
                            var taskList = o.GetDataObject<tasklist>();
                            return new ItemIdAndName(taskList.tasklistnum, taskList.tasklistname, ItemKind.TaskList);
                        }));
                }
            }
            return duplicateTaskLists.ToArray();
        }

        /// <summary>
        /// Items are grouped by name across the whole input, whatever scope they were found in. The
        /// first item of each group, in input order, keeps its name.
        /// </summary>
        public void RenameTaskLists(IEnumerable<ItemIdAndName> taskLists)
        {
            var db = new DatabaseContext(_dataSourceName);

            foreach (var duplicate in taskLists.GroupBy(o => o.Name))
            {
                // The suffix index is shared by all items of one group and is not advanced after a
                // rename; it climbs only when the candidate is already among the current names.
                // Example: for three lists named "Pick", the second becomes "Pick(1)" if no
                // "Pick(1)" exists, and the third gets "Pick(2)" only if the re-run name query now
                // returns "Pick(1)".
                var renameSuffixIndex = 1;
                foreach (var taskList in duplicate.Skip(1))
                {
                    // The name set is fetched again for each item and keyed by that item's id, so
                    // renames issued earlier in this loop can appear in it.
                    var currentNames = db.Execute(_isTaskListNameUnique, taskList.Id).Select(o => o.GetDataObject<tasklist>().tasklistname);
                    // The comparison is exact and case-sensitive, so an existing "pick(1)" does
                    // not block "Pick(1)".
                    while (currentNames.Any(o => o.Equals(string.Format("{0}({1})", taskList.Name, renameSuffixIndex))))
                    {
                        renameSuffixIndex++;
                    }
                    // Each rename is issued as its own statement before the next item's names are
                    // read.
                    db.Execute(_renameTaskListsQuery, string.Format("{0}({1})", taskList.Name, renameSuffixIndex), taskList.Id);
                }
            }
        }

        #endregion


        #region GetTimersContainingDuplicateNames

        /// <summary>
        /// For each life cycle id, collects the timers that the query reports as duplicate-named.
        /// Rows are read as lctimer and tagged ItemKind.Timer, and an empty input yields an empty
        /// array.
        /// </summary>
        public ItemIdAndName[] GetTimersContainingDuplicateNames(IEnumerable<long> inLifeCycleIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTimers = new List<ItemIdAndName>();
            foreach (var lifeCycleId in inLifeCycleIds)
            {
                var lifeCycleTimers = db.Execute(_getTimersContainingDuplicateNamesQuery, lifeCycleId);
                if (lifeCycleTimers.Any())
                {
                    duplicateTimers.AddRange(
                        lifeCycleTimers.Select(o =>
                        {
                            var timer = o.GetDataObject<lctimer>();
                            return new ItemIdAndName(timer.timernum, timer.timername, ItemKind.Timer);
                        }));
                }
            }
            return duplicateTimers.ToArray();
        }

        /// <summary>
        /// Uses the same suffix scheme as RenameTaskLists, applied to timers: the first item of
        /// each name group is kept and the others become "Name(n)", with n starting at 1 in each
        /// group.
        /// </summary>
        public void RenameTimers(IEnumerable<ItemIdAndName> timers)
        {
            var db = new DatabaseContext(_dataSourceName);

            foreach (var duplicate in timers.GroupBy(o => o.Name))
            {
                var renameSuffixIndex = 1;
                foreach (var timer in duplicate.Skip(1))
                {
                    // Existing names come from the timer-name query for this timer's id and are
                    // read from lctimer rows.
                    var currentNames = db.Execute(_isTimerNameUnique, timer.Id).Select(o => o.GetDataObject<lctimer>().timername);
                    while (currentNames.Any(o => o.Equals(string.Format("{0}({1})", timer.Name, renameSuffixIndex))))
                    {
                        renameSuffixIndex++;
                    }
                    db.Execute(_renameTimersQuery, string.Format("{0}({1})", timer.Name, renameSuffixIndex), timer.Id);
                }
            }
        }

        #endregion


        #region GetSystemTasksContainingDuplicateNames

        /// <summary>
        /// Unlike the scoped finders, this takes no ids: one query covers all system tasks. Rows
        /// are read as tasklist but are tagged ItemKind.SystemTask.
        /// </summary>
        public ItemIdAndName[] GetSystemTasksContainingDuplicateNames()
        {
            var db = new DatabaseContext(_dataSourceName);
            return db
                .Execute(_getSystemTaskIdsContainingDuplicateNamesQuery)
                .Select(o =>
                {
                    var systemTask = o.GetDataObject<tasklist>();
                    return new ItemIdAndName(systemTask.tasklistnum, systemTask.tasklistname, ItemKind.SystemTask);
                })
                .ToArray();
        }

        /// <summary>
        /// Same grouping and suffix scheme as the other rename methods, applied to system tasks.
        /// </summary>
        public void RenameSystemTasks(IEnumerable<ItemIdAndName> systemTasks)
        {
            var db = new DatabaseContext(_dataSourceName);
            foreach (var duplicate in systemTasks.GroupBy(o => o.Name))
            {
                var renameSuffixIndex = 1;
                foreach (var systemTask in duplicate.Skip(1))
                {
                    // The name query takes no id, so each candidate suffix is checked against one
                    // overall name set rather than a per-scope one.
                    var currentNames = db.Execute(_isSystemTaskNameUnique).Select(o => o.GetDataObject<tasklist>().tasklistname);
                    while (currentNames.Any(o => o.Equals(string.Format("{0}({1})", systemTask.Name, renameSuffixIndex))))
                    {
                        renameSuffixIndex++;
                    }
                    db.Execute(_renameSystemTasksQuery, string.Format("{0}({1})", systemTask.Name, renameSuffixIndex), systemTask.Id);
                }
            }
        }

        #endregion


        #region GetSystemEventsContainingDuplicateNames

        /// <summary>
        /// A single query with no ids covers all system events; rows are read as wfevent and tagged
        /// ItemKind.SystemEvent.
        /// </summary>
        public ItemIdAndName[] GetSystemEventsContainingDuplicateNames()
        {
            var db = new DatabaseContext(_dataSourceName);
            return db
                .Execute(_getSystemEventIdsContainingDuplicateNamesQuery)
                .Select(o =>
                {
                    var systemEvent = o.GetDataObject<wfevent>();
                    return new ItemIdAndName(systemEvent.wfeventnum, systemEvent.wfeventname, ItemKind.SystemEvent);
                })
                .ToArray();
        }

        /// <summary>
        /// Same grouping and suffix scheme as the other rename methods, applied to system events.
        /// </summary>
        public void RenameSystemEvents(IEnumerable<ItemIdAndName> systemEvents)
        {
            var db = new DatabaseContext(_dataSourceName);
            foreach (var duplicate in systemEvents.GroupBy(o => o.Name))
            {
                var renameSuffixIndex = 1;
                foreach (var systemEvent in duplicate.Skip(1))
                {
                    // As with system tasks, each candidate is checked against a name set fetched
                    // without any id.
                    var currentNames = db.Execute(_isSystemEventNameUnique).Select(o => o.GetDataObject<wfevent>().wfeventname);
                    while (currentNames.Any(o => o.Equals(string.Format("{0}({1})", systemEvent.Name, renameSuffixIndex))))
                    {
                        renameSuffixIndex++;
                    }
                    db.Execute(_renameSystemEventsQuery, string.Format("{0}({1})", systemEvent.Name, renameSuffixIndex), systemEvent.Id);
                }
            }
        }

        #endregion


        #region GetTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbers

        /// <summary>
        /// Returns the ids of task lists whose entries repeat a sequence number, for the given life
        /// cycles. Ids are sent 1000 at a time in an IN list, so 2,500 ids produce three queries of
        /// 1000, 1000 and 500; an empty input runs no query.
        /// </summary>
        public long[] GetTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbers(IEnumerable<long> inLifeCycleIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTaskListIds = new List<long>();
            foreach (var lifeCycleIdChunk in EnumerableExtensions.Chunk(inLifeCycleIds, 1000))
            {
                var inClause = new InClauseList((IEnumerable)lifeCycleIdChunk);
                // Only tasklistnum is kept from each tasklistxtask row, and the results of all
                // chunks are appended in chunk order.
                var taskListIds = db.Execute(_getTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbersQuery, inClause).Select(o => o.GetDataObject<tasklistxtask>().tasklistnum);
                duplicateTaskListIds.AddRange(taskListIds);
            }
            return duplicateTaskListIds.ToArray();
        }

        /// <summary>
        /// Same chunked IN-list scheme as the life cycle variant, keyed by system task ids.
        /// </summary>
        public long[] GetTaskListsScopedToSystemTaskContainingDuplicateSequenceNumbers(IEnumerable<long> inSystemTaskIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTaskListIds = new List<long>();
            foreach (var systemTaskIdChunk in EnumerableExtensions.Chunk(inSystemTaskIds, 1000))
            {
                var inClause = new InClauseList((IEnumerable)systemTaskIdChunk);
                var taskListIds = db.Execute(_getTaskListsScopedToSystemTaskContainingDuplicateSequenceNumbersQuery, inClause).Select(o => o.GetDataObject<tasklistxtask>().tasklistnum);
                duplicateTaskListIds.AddRange(taskListIds);
            }
            return duplicateTaskListIds.ToArray();
        }

        /// <summary>
        /// Same chunked IN-list scheme, keyed by system event ids.
        /// </summary>
        public long[] GetTaskListsScopedToSystemEventContainingDuplicateSequenceNumbers(IEnumerable<long> inSystemEventIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTaskListIds = new List<long>();
            foreach (var systemEventIdChunk in EnumerableExtensions.Chunk(inSystemEventIds, 1000))
            {
                var inClause = new InClauseList((IEnumerable)systemEventIdChunk);
                var taskListIds = db.Execute(_getTaskListsScopedToSystemEventContainingDuplicateSequenceNumbersQuery, inClause).Select(o => o.GetDataObject<tasklistxtask>().tasklistnum);
                duplicateTaskListIds.AddRange(taskListIds);
            }
            return duplicateTaskListIds.ToArray();
        }

        /// <summary>
        /// Same chunked IN-list scheme, keyed by API task ids.
        /// </summary>
        public long[] GetTaskListsScopedToApiTaskContainingDuplicateSequenceNumbers(IEnumerable<long> inApiTaskIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            var duplicateTaskListIds = new List<long>();
            foreach (var apiTaskIdChunk in EnumerableExtensions.Chunk(inApiTaskIds, 1000))
            {
                var inClause = new InClauseList((IEnumerable)apiTaskIdChunk);
                var taskListIds = db.Execute(_getTaskListsScopedToApiTaskContainingDuplicateSequenceNumbersQuery, inClause).Select(o => o.GetDataObject<tasklistxtask>().tasklistnum);
                duplicateTaskListIds.AddRange(taskListIds);
            }
            return duplicateTaskListIds.ToArray();
        }

        #endregion


        #region ResequenceTaskList

        /// <summary>
        /// Rewrites the sequence number of every entry in each given task list to its zero-based
        /// position in the order the query returns the entries. For example, entries returned as
        /// tasks 7, 3 and 9 get sequence 0, 1 and 2, so the outcome depends on that query's
        /// ordering.
        /// </summary>
        public void ResequenceTaskLists(IEnumerable<long> taskListIds)
        {
            var db = new DatabaseContext(_dataSourceName);
            foreach (var taskListId in taskListIds)
            {
                // The indexed Select is built anew for each task list, so positions restart at 0
                // in every list. The entry's list number, task number and flags travel with the
                // new index to identify the row.
                foreach (var (taskListxTask, i) in db.Execute(_getTaskListxTaskForTaskListIdQuery, taskListId).Select((value, i) => (value.GetDataObject<tasklistxtask>(), i)))
                {
                    db.Execute(_resequenceTaskList, i, taskListxTask.tasklistnum, taskListxTask.tasknum, taskListxTask.flags);
                }
            }
        }

        #endregion
    }
}
