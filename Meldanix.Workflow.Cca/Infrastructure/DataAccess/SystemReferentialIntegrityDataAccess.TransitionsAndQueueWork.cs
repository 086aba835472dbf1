/*
 * Finds and repairs broken references between lifecycle data and task lists: task-list links to
 * deleted child lists, transitions whose pre- or post-action lists were deleted, and states whose
 * system, user or load-balancing work list is deleted, wrongly flagged, in the wrong scope or
 * shared with other states. Most checks come as a pair: a Get method that queries by the given
 * lifecycle or scope-object ids, and a Fix method that takes that result and writes corrections.
 * Each Get splits its id input into chunks of 1000, runs one query per chunk and concatenates the
 * rows without removing duplicates. Each method opens its own DatabaseContext on _dataSourceName,
 * and every Fix issues one statement per row or chunk.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess
    {
        /// <summary>
        /// Returns the tasknum column of the tasklistxtask rows that the query matches for the
        /// given scope, for the caller to pass on to DeleteTaskListXTaskRows_ChildTaskList. Empty
        /// input yields no queries and an empty array.
        /// </summary>
        private long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows(long scope, IEnumerable<long> scopeObjectIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<long> taskListIds = new List<long>();

            // Chunking keeps each InClauseList at 1000 ids or fewer, so 2500 ids become three
            // queries of 1000, 1000 and 500, and the scope value is repeated in each.
            foreach (IEnumerable<long> chunk in scopeObjectIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                // Only the tasknum field is kept from each row; the rest of the tasklistxtask
                // object is dropped.
                IEnumerable<long> ids = databaseContext.Execute(_getDeletedChildTaskListIdsReferencedByTaskListXTaskQuery, scope, inClauseList)
            .Select(o => o.GetDataObject<tasklistxtask>().tasknum);
                taskListIds.AddRange(ids);
            }

            return taskListIds.ToArray();
        }

        /// <summary>
        /// Runs the delete query once per chunk of 1000 ids; nothing is read back, and an empty
        /// sequence issues no statement.
        /// </summary>
        public void DeleteTaskListXTaskRows_ChildTaskList(IEnumerable<long> taskListIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

            foreach (IEnumerable<long> chunk in taskListIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                databaseContext.Execute(_deleteChildTaskListOrphanedTaskListXTaskQuery, inClauseList);
            }
        }

        /// <summary>
        /// Returns the preactionlistnum of each matched lctransition row, so one id appears once
        /// per transition that references it, and repeats are kept.
        /// </summary>
        public long[] GetDeletedPreTransitionTaskReferencedByLCTransitioinRows(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<long> taskListIds = new List<long>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                // The query is expected to return whole lctransition rows; only the pre-action
                // list number is projected out.
                IEnumerable<long> ids = databaseContext.Execute(_getDeletedPreTransTaskIdsReferencedByLCTransitionsQuery, inClauseList)
            .Select(o => o.GetDataObject<lctransition>().preactionlistnum);
                taskListIds.AddRange(ids);
            }

            return taskListIds.ToArray();
        }

        /// <summary>
        /// Passes the ids from GetDeletedPreTransitionTaskReferencedByLCTransitioinRows to the
        /// update query in chunks of 1000, one statement per chunk.
        /// </summary>
        public void FixPreTransitionTask(IEnumerable<long> taskListIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

            foreach (IEnumerable<long> chunk in taskListIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                databaseContext.Execute(_updatePreTransTaskOrphanedLCTransitionQuery, inClauseList);
            }
        }

        /// <summary>
        /// Same as the pre-transition lookup, but projects postactionlistnum from each matched
        /// lctransition row.
        /// </summary>
        public long[] GetDeletedPostTransitionTaskReferencedByLCTransitioinRows(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<long> taskListIds = new List<long>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<long> ids = databaseContext.Execute(_getDeletedPostTransTaskIdsReferencedByLCTransitionsQuery, inClauseList)
            .Select(o => o.GetDataObject<lctransition>().postactionlistnum);
                taskListIds.AddRange(ids);
            }

            return taskListIds.ToArray();
        }

        /// <summary>
        /// Counterpart of FixPreTransitionTask for post-action lists, using the post-transition
        /// update query in chunks of 1000.
        /// </summary>
        public void FixPostTransitionTask(IEnumerable<long> taskListIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

            foreach (IEnumerable<long> chunk in taskListIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                databaseContext.Execute(_updatePostTransTaskOrphanedLCTransitionQuery, inClauseList);
            }
        }

        /// <summary>
        /// Returns whole lcstate rows rather than ids, because the matching Fix method needs each
        /// state's scope and statenum to build and attach a replacement list.
        /// </summary>
        public IEnumerable<lcstate> GetDeletedSystemWorkReferencedByLCState(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                // Each row is mapped to the full lcstate object so that scope and statenum are
                // available to the fix.
                IEnumerable<lcstate> ids = databaseContext.Execute(_getDeletedSystemWorkTaskIdsReferencedByLCStateQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// For each state, inserts a fresh tasklist named SystemWorkName in the state's own scope
        /// with the SYSTEM_WORK flag, then points the state at it; two states in one call get two
        /// separate new lists.
        /// </summary>
        public void FixDeletedSystemWorkReferencedByLCState(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (lcstate queue in queues)
            {
                // The new list takes queue.scope, so it lands in the same scope as the state that
                // will reference it.
                tasklist taskList = new tasklist()
                {
                    tasklistname = SystemWorkName,
                    scope = queue.scope,
                    flags = (long)TaskListFlags.SYSTEM_WORK
                };
                databaseContext.Insert(taskList, false);
                // Reads taskList.tasklistnum after Insert, so this relies on Insert having set the
                // new key on the object; swapping these two lines would pass an unset id to the
                // update.
                databaseContext.Execute(_updateSystemWorkTaskOrphanedLCStateQuery, taskList.tasklistnum, queue.statenum);
            }
        }

        /// <summary>
        /// Returns the full lcstate rows whose user work reference the query reports as deleted,
        /// for FixDeletedUserWorkReferencedByLCState.
        /// </summary>
        public IEnumerable<lcstate> GetDeletedUserWorkReferencedByLCState(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getDeletedUserWorkTaskIdsReferencedByLCStateQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Same steps as the system-work fix, but the new list is named UserWorkName, carries
        /// USER_WORK, and is attached through the user-work update query.
        /// </summary>
        public void FixDeletedUserWorkReferencedByLCState(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (lcstate queue in queues)
            {
                tasklist taskList = new tasklist()
                {
                    tasklistname = UserWorkName,
                    scope = queue.scope,
                    flags = (long)TaskListFlags.USER_WORK
                };
                // As with system work, the update that follows depends on tasklistnum being set by
                // this insert.
                databaseContext.Insert(taskList, false);
                databaseContext.Execute(_updateUserWorkTaskOrphanedLCStateQuery, taskList.tasklistnum, queue.statenum);
            }
        }

        /// <summary>
        /// Returns full lcstate rows whose load-balancing work reference the query reports as
        /// deleted.
        /// </summary>
        public IEnumerable<lcstate> GetDeletedLoadBalancingWorkReferencedByLCState(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getDeletedLBWorkTaskIdsReferencedByLCStateQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Unlike the system and user work fixes, no replacement list is inserted here; each state
        /// is updated directly.
        /// </summary>
        public void FixDeletedLoadBalancingWorkReferencedByLCState(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (lcstate queue in queues)
            {
                // The first argument is the literal 0, passed as a long; the second selects the
                // state by statenum.
                databaseContext.Execute(_updateLBWorkTaskOrphanedLCStateQuery, 0L, queue.statenum);
            }
        }

        /// <summary>
        /// Returns the tasklist rows that the query reports as system work lacking the right flag,
        /// keeping their current flags for the fix.
        /// </summary>
        public IEnumerable<tasklist> GetSystemWorkWithWrongFlag(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<tasklist> items = new List<tasklist>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<tasklist> ids = databaseContext.Execute(_getSystemWorkTaskIdsWithWrongFlagQuery, inClauseList)
            .Select(o => o.GetDataObject<tasklist>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// For each list, takes the flags value loaded by GetSystemWorkWithWrongFlag, turns on
        /// SYSTEM_WORK with FlagUtils.SetFlag, and writes the result back by tasklistnum.
        /// </summary>
        public void FixSystemWorkWithWrongFlag(IEnumerable<tasklist> taskLists)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (tasklist taskList in taskLists)
            {
                // The new value comes from the flags read earlier, so a flag change made to the
                // row between the Get and this Fix would be overwritten.
                long value = FlagUtils.SetFlag(taskList.flags, TaskListFlags.SYSTEM_WORK, set: true);
                databaseContext.Execute(_updateTaskListFlagQuery, value, taskList.tasklistnum);
            }
        }

        /// <summary>
        /// Returns the tasklist rows the query reports as user work whose flags are wrong.
        /// </summary>
        public IEnumerable<tasklist> GetUserWorkWithWrongFlag(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<tasklist> items = new List<tasklist>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<tasklist> ids = databaseContext.Execute(_getUserWorkTaskIdsWithWrongFlagQuery, inClauseList)
            .Select(o => o.GetDataObject<tasklist>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Sets USER_WORK on each list's loaded flags and writes the value back with the shared
        /// flag update query.
        /// </summary>
        public void FixUserWorkWithWrongFlag(IEnumerable<tasklist> taskLists)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (tasklist taskList in taskLists)
            {
                long value = FlagUtils.SetFlag(taskList.flags, TaskListFlags.USER_WORK, set: true);
                databaseContext.Execute(_updateTaskListFlagQuery, value, taskList.tasklistnum);
            }
        }

        /// <summary>
        /// Returns the tasklist rows the query reports as load-balancing work whose flags are
        /// wrong.
        /// </summary>
        public IEnumerable<tasklist> GetLoadBalancingWorkWithWrongFlag(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<tasklist> items = new List<tasklist>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<tasklist> ids = databaseContext.Execute(_getLBWorkTaskIdsWithWrongFlagQuery, inClauseList)
            .Select(o => o.GetDataObject<tasklist>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Sets LOAD_BALANCING_WORK on each list's loaded flags and writes the value back with the
        /// shared flag update query.
        /// </summary>
        public void FixLoadBalancingWorkWithWrongFlag(IEnumerable<tasklist> taskLists)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (tasklist taskList in taskLists)
            {
                long value = FlagUtils.SetFlag(taskList.flags, TaskListFlags.LOAD_BALANCING_WORK, set: true);
                databaseContext.Execute(_updateTaskListFlagQuery, value, taskList.tasklistnum);
            }
        }

        /// <summary>
        /// Returns the states whose system work list the query reports as being in a different
        /// scope from the state.
        /// </summary>
        public IEnumerable<lcstate> GetSystemWorkWithInvalidScope(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                // The query joins more than one table, so the lcstate columns are read from the
                // result under the alias "oq".
                IEnumerable<lcstate> ids = databaseContext.Execute(_getSystemWorkTasksWithInvalidScopeQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>("oq"));
                items.AddRange(ids);

            }

            return items.ToArray();
        }

        /// <summary>
        /// Moves each state's system work list into the state's scope by updating the tasklist
        /// identified by defsystemwork with queue.scope.
        /// </summary>
        public void FixSystemWorkWithInvalidScope(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (lcstate queue in queues)
            {
                databaseContext.Execute(_updateTaskListScopeQuery, queue.scope, queue.defsystemwork);
            }
        }

        /// <summary>
        /// Returns the states whose user work list the query reports as being in the wrong scope,
        /// read from the "oq" alias.
        /// </summary>
        public IEnumerable<lcstate> GetUserWorkWithInvalidScope(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();
            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getUserWorkTasksWithInvalidScopeQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>("oq"));
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Sets the scope of the list referenced by defuserwork to the state's scope, one update
        /// per state.
        /// </summary>
        public void FixUserWorkWithInvalidScope(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (lcstate queue in queues)
            {
                // If two states in different scopes reference the same list, the later update
                // wins, so the list ends up in the scope of the last state processed.
                databaseContext.Execute(_updateTaskListScopeQuery, queue.scope, queue.defuserwork);
            }
        }

        /// <summary>
        /// Returns the states whose load-balancing work list the query reports as being in the
        /// wrong scope, read from the "oq" alias.
        /// </summary>
        public IEnumerable<lcstate> GetLoadBalancingWorkWithInvalidScope(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();
            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getLBWorkTasksWithInvalidScopeQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>("oq"));
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Sets the scope of the list referenced by loadbalancingwork to the state's scope, one
        /// update per state.
        /// </summary>
        public void FixLoadBalancingWorkWithInvalidScope(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            foreach (lcstate queue in queues)
            {
                databaseContext.Execute(_updateTaskListScopeQuery, queue.scope, queue.loadbalancingwork);
            }
        }

        /// <summary>
        /// Returns every state whose system work list the query reports as also referenced by
        /// another state, for FixSharedSystemWorkByQueues.
        /// </summary>
        public IEnumerable<lcstate> GetQueuesThatShareSystemWork(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getSystemWorkTasksSharedByMultiQueuesQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Gives each state its own system work list: states are grouped by the shared list id, one
        /// state in the list's scope keeps the original, and every other state is pointed at a
        /// copy.
        /// </summary>
        public void FixSharedSystemWorkByQueues(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

            // Grouping only covers states passed in this call, so a state that shares the list but
            // is not in the input keeps its reference untouched.
            foreach (var items in queues.GroupBy(o => o.defsystemwork))
            {
                // The shared list is reloaded by id so that its current scope can be compared with
                // each state's scope.
                var systemWork = databaseContext.Execute(_getTaskListByIdQuery, items.Key).Select(o => o.GetDataObject<tasklist>()).FirstOrDefault();
                if (systemWork == null)
                {
                    //We should not hit in this case
                    continue;
                }

                // Marks whether a state in the list's own scope has already kept the original
                // list.
                bool used = false;
                foreach (lcstate queue in items)
                {
                    // Example: list 42 in scope 5 shared by A (scope 5), B (scope 5) and C (scope
                    // 7). A keeps 42, B gets a shallow copy, and C gets a deep copy in scope 7.
                    if (queue.scope == systemWork.scope && !used)
                    {
                        used = true;
                        continue;
                    }
                    else if (queue.scope == systemWork.scope)
                    {
                        // A second state in the same scope gets a copy from ShallowCopyTasklist of
                        // the original id and is repointed to it.
                        var newSystemWork = ShallowCopyTasklist(items.Key);
                        databaseContext.Execute(_modifyQueueSystemWorkQuery, newSystemWork.tasklistnum, queue.statenum);
                        continue;
                    }

                    // A state in another scope gets a copy from DeepCopyTaskList made for that
                    // state's scope; if no state matches the list's scope, every state in the
                    // group gets such a copy and none keeps the original.
                    var newSystemWorkTask = DeepCopyTaskList(items.Key, queue.scope);
                    databaseContext.Execute(_modifyQueueSystemWorkQuery, newSystemWorkTask.tasklistnum, queue.statenum);
                }
            }
        }

        /// <summary>
        /// Returns every state whose user work list the query reports as also referenced by another
        /// state, for FixSharedUserWorkByQueues.
        /// </summary>
        public IEnumerable<lcstate> GetQueuesThatShareUserWork(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getUserWorkTasksSharedByMultiQueuesQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Same split as FixSharedSystemWorkByQueues, grouped by defuserwork: the first state in
        /// the list's scope keeps it, other same-scope states get a shallow copy, and states in
        /// other scopes get a deep copy in their own scope.
        /// </summary>
        public void FixSharedUserWorkByQueues(IEnumerable<lcstate> queues)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

            foreach (var items in queues.GroupBy(o => o.defuserwork))
            {
                var userWork = databaseContext.Execute(_getTaskListByIdQuery, items.Key).Select(o => o.GetDataObject<tasklist>()).FirstOrDefault();
                if (userWork == null)
                {
                    //We should not hit in this case
                    continue;
                }

                // Ensures that only one state in the list's scope goes on using the original user
                // work list.
                bool used = false;
                foreach (lcstate queue in items)
                {
                    if (queue.scope == userWork.scope && !used)
                    {
                        used = true;
                        continue;
                    }
                    else if (queue.scope == userWork.scope)
                    {
                        var newUserWork = ShallowCopyTasklist(items.Key);
                        databaseContext.Execute(_modifyQueueUserWorkQuery, newUserWork.tasklistnum, queue.statenum);
                        continue;
                    }

                    var newUserWorkTask = DeepCopyTaskList(items.Key, queue.scope);
                    databaseContext.Execute(_modifyQueueUserWorkQuery, newUserWorkTask.tasklistnum, queue.statenum);
                }
            }
        }

        /// <summary>
        /// Returns every state whose load-balancing work list the query reports as shared with
        /// another state; like the other lookups, it chunks the ids and concatenates the lcstate
        /// rows.
        /// </summary>
        public IEnumerable<lcstate> GetQueuesThatShareLoadBalancingWork(IEnumerable<long> lifeCycleIds)
        {
            DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
            List<lcstate> items = new List<lcstate>();

            foreach (IEnumerable<long> chunk in lifeCycleIds.Chunk(1000))
            {
                InClauseList inClauseList = new InClauseList(chunk);
                IEnumerable<lcstate> ids = databaseContext.Execute(_getLBWorkTasksSharedByMultiQueuesQuery, inClauseList)
            .Select(o => o.GetDataObject<lcstate>());
                items.AddRange(ids);
            }

            return items.ToArray();
        }
    }
}
