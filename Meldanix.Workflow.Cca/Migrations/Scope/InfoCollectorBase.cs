/*
 * Walks the workflow graph held in the database to find, for each item, the actions, rules and
 * task lists it can reach. It then reports which of those rows several items share and which no
 * item reaches. GetDatabaseData loads the four tables once into a DatabaseData snapshot.
 * ExploreTaskList runs a depth-first walk over that snapshot, moving between task lists, rules and
 * actions and recording each reached row in an ItemTaskItems. CreateResults then compares the
 * filled items against each other and against the snapshot, while Run itself is left to derived
 * classes.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Cca.Migrations.Scope
{
    internal abstract class InfoCollectorBase
    {
        #region DataObjects
        /// <summary>
        /// Snapshot of the whole database, keyed by row id; TaskListLinks holds, for each task list
        /// id, the link rows naming what that list contains.
        /// </summary>
        public class DatabaseData
        {
            public IReadOnlyDictionary<long, action> Actions { get; set; }
            public IReadOnlyDictionary<long, ruletable> Rules { get; set; }
            public IReadOnlyDictionary<long, tasklist> TaskLists { get; set; }
            public IReadOnlyDictionary<long, tasklistxtask[]> TaskListLinks { get; set; }
        }

        /// <summary>
        /// Everything reachable from one item. The three dictionaries also serve as the walk's
        /// visited sets, so a row reached twice, or through a cycle, is stored and followed once.
        /// </summary>
        public class ItemTaskItems : IItemTaskItems
        {
            public Dictionary<long, action> Actions { get; } = new Dictionary<long, action>();
            public Dictionary<long, ruletable> Rules { get; } = new Dictionary<long, ruletable>();
            public Dictionary<long, tasklist> TaskLists { get; } = new Dictionary<long, tasklist>();

            public ItemTaskItems(long id, string name)
            {
                Id = id;
                Name = name;
            }

            public long Id { get; }
            public string Name { get; }
        }
        #endregion // DataObjects

        private readonly IScopeMigrationDataAccess _dataAccess;

        protected InfoCollectorBase(IScopeMigrationDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        public abstract InfoCollectorResults Run();

        /// <summary>
        /// Bundles the per-item maps with the shared and orphan reports computed from them; data is
        /// used only for the orphan lists, which compare the items with the full tables.
        /// </summary>
        protected InfoCollectorResults CreateResults(DatabaseData data, Dictionary<long, IItemTaskItems> items)
        {
            return new InfoCollectorResults()
            {
                Items = items,
                SharedActions = GetSharedActions(items),
                SharedRules = GetSharedRules(items),
                SharedTaskLists = GetSharedTaskLists(items),

                OrphanActions = GetOrphanActions(data, items),
                OrphanRules = GetOrphanRules(data, items),
                OrphanTaskLists = GetOrphanTaskLists(data, items)
            };
        }

        protected void ExploreTaskList(DatabaseData data, ItemTaskItems systemEventItems, long taskListId)
        {
            // Zero means no task list is linked. The visited check also ends cycles, such as a
            // rule whose success list leads back to the same list.
            if (taskListId == 0 || systemEventItems.TaskLists.ContainsKey(taskListId))
            {
                return;
            }
            if (data.TaskLists.TryGetValue(taskListId, out var taskList))
            {
                // Recorded before its links are followed, so recursive calls that come back to
                // this list stop at the check above. Ids absent from the snapshot are skipped and
                // not recorded.
                systemEventItems.TaskLists.Add(taskListId, taskList);
                if (data.TaskListLinks.TryGetValue(taskListId, out var taskListxTasks))
                {
                    foreach (var taskInfo in taskListxTasks)
                    {
                        // The low two bits of flags give the kind of the linked row, and tasknum
                        // is that row's id; a value matching none of the cases is ignored.
                        var type = (TaskListxTaskFlags)(taskInfo.flags & 3);
                        switch (type)
                        {
                            case TaskListxTaskFlags.Rule:
                                ExploreRule(data, systemEventItems, taskInfo.tasknum);
                                break;
                            case TaskListxTaskFlags.Action:
                                ExploreAction(data, systemEventItems, taskInfo.tasknum);
                                break;
                            case TaskListxTaskFlags.Tasklist:
                                ExploreTaskList(data, systemEventItems, taskInfo.tasknum);
                                break;
                        }
                    }
                }
            }
        }

        private void ExploreAction(DatabaseData data, ItemTaskItems systemTaskItems, long actionId)
        {
            if (actionId == 0 || systemTaskItems.Actions.ContainsKey(actionId))
            {
                return;
            }
            if (data.Actions.TryGetValue(actionId, out var action))
            {
                systemTaskItems.Actions.Add(actionId, action);
                // An action leads on to its rule, so the walk continues through rules and into
                // their task lists.
                ExploreRule(data, systemTaskItems, action.rulenum);
            }
        }

        private void ExploreRule(DatabaseData data, ItemTaskItems systemTaskItems, long ruleId)
        {
            if (ruleId == 0 || systemTaskItems.Rules.ContainsKey(ruleId))
            {
                return;
            }
            if (data.Rules.TryGetValue(ruleId, out var rule))
            {
                systemTaskItems.Rules.Add(ruleId, rule);
                // Both outcomes of a rule are followed, so anything reachable on either branch
                // counts as used by the item.
                ExploreTaskList(data, systemTaskItems, rule.succactionlistnum);
                ExploreTaskList(data, systemTaskItems, rule.failactionlistnum);
            }
        }

        private Dictionary<long, HashSet<long>> GetSharedActions(Dictionary<long, IItemTaskItems> sysTaskOrEventIdToItems)
        {
            return GetSharedTaskItems(sysTaskOrEventIdToItems, (o) => o.Actions);
        }

        private Dictionary<long, HashSet<long>> GetSharedRules(Dictionary<long, IItemTaskItems> sysTaskOrEventIdToItems)
        {
            return GetSharedTaskItems(sysTaskOrEventIdToItems, (o) => o.Rules);
        }

        private Dictionary<long, HashSet<long>> GetSharedTaskLists(Dictionary<long, IItemTaskItems> sysTaskOrEventIdToItems)
        {
            return GetSharedTaskItems(sysTaskOrEventIdToItems, (o) => o.TaskLists);
        }

        /// <summary>
        /// Maps each id found in at least two items to the Ids of all items containing it. For
        /// every id of every item, every other item is checked, so the cost grows with the square
        /// of the item count. Example: item 1 holds rules 10 and 11 and item 2 holds rule 10, so
        /// rule 10 maps to {1, 2} and rule 11 is left out. Each value is cast to ItemTaskItems, so
        /// another IItemTaskItems implementation throws InvalidCastException.
        /// </summary>
        private Dictionary<long, HashSet<long>> GetSharedTaskItems<Tdataobject>(Dictionary<long, IItemTaskItems> sysTaskOrEventIdToItems, System.Func<ItemTaskItems, Dictionary<long, Tdataobject>> fn) where Tdataobject : Meldanix.Data.DataObject
        {
            var sharedIdToCallersMap = new Dictionary<long, HashSet<long>>();
            foreach (ItemTaskItems item in sysTaskOrEventIdToItems.Values)
            {
                foreach (var taskOrActionId in fn(item).Keys)
                {
                    HashSet<long> callers = null;
                    foreach (ItemTaskItems caller in sysTaskOrEventIdToItems.Values)
                    {
                        if (item.Id != caller.Id && fn(caller).ContainsKey(taskOrActionId))
                        {
                            // The first match creates the set seeded with the current item. Later
                            // matches, including the repeat when the outer loop reaches the other
                            // item, only add to the HashSet.
                            if (!sharedIdToCallersMap.TryGetValue(taskOrActionId, out callers))
                            {
                                callers = new HashSet<long>();
                                callers.Add(item.Id);
                                sharedIdToCallersMap.Add(taskOrActionId, callers);
                            }
                            callers.Add(caller.Id);
                        }
                    }
                }
            }
            return sharedIdToCallersMap;
        }

        private Dictionary<long, action> GetOrphanActions(DatabaseData data, Dictionary<long, IItemTaskItems> items)
        {
            return GetOrphanItems(data, items, (o) => o.Actions.Select(o2 => o2.Key), (o2) => o2.Actions);
        }

        private Dictionary<long, ruletable> GetOrphanRules(DatabaseData data, Dictionary<long, IItemTaskItems> items)
        {
            return GetOrphanItems(data, items, (o) => o.Rules.Select(o2 => o2.Key), (o2) => o2.Rules);
        }

        private Dictionary<long, tasklist> GetOrphanTaskLists(DatabaseData data, Dictionary<long, IItemTaskItems> items)
        {
            return GetOrphanItems(data, items, (o) => o.TaskLists.Select(o2 => o2.Key), (o2) => o2.TaskLists);
        }

        /// <summary>
        /// Returns the rows of the chosen table whose ids appear in no item. The ids from all items
        /// are merged into one set first, so each row needs a single lookup. Example: the table has
        /// rows 1, 2 and 3 and the items reach 1 and 3, so only row 2 is returned.
        /// </summary>
        private Dictionary<long, Tdataobject> GetOrphanItems<Tdataobject>(DatabaseData data, Dictionary<long, IItemTaskItems> referencedItems, System.Func<IItemTaskItems, IEnumerable<long>> fnGetReferencedItems, System.Func<DatabaseData, IReadOnlyDictionary<long, Tdataobject>> fnGetAllItems)
        {
            var orphanItems = new Dictionary<long, Tdataobject>();
            var referencedToId = new HashSet<long>(referencedItems.SelectMany(o => fnGetReferencedItems(o.Value)));
            foreach (var item in fnGetAllItems(data))
            {
                if (!referencedToId.Contains(item.Key))
                {
                    orphanItems.Add(item.Key, item.Value);
                }
            }
            return orphanItems;
        }

        /// <summary>
        /// Reads the four tables through the data access given to the constructor; a new
        /// DatabaseData is built on every call.
        /// </summary>
        protected DatabaseData GetDatabaseData()
        {
            var data = new DatabaseData()
            {
                Actions = _dataAccess.GetActions(),
                Rules = _dataAccess.GetRules(),
                TaskLists = _dataAccess.GetTaskLists(),
                TaskListLinks = _dataAccess.GetTaskListxTaskLinks(),
            };
            return data;
        }
    }
}
