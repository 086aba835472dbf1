/*
 * Repairs workflow data in one database. It finds ad hoc task lists that are linked as
 * load-balancing work, or linked from life-cycle states in another scope, and gives those links
 * their own copies. It also collects life cycles, queues, actions, rules and task lists returned
 * by duplicate-name queries, and renames all but one item in each same-name group by adding a
 * "(n)" suffix. The Get methods run one query per id, or per chunk of ids, and map each row to a
 * tuple of data objects or an ItemIdAndName. The Fix and Rename methods take those results as
 * input and write the changes. Each method opens its own DatabaseContext on _dataSourceName, so no
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;

using FenteLor;

using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess
    {
        /// <summary>
        /// Each tuple pairs an ad hoc task list with a life-cycle state that links to it. The
        /// original loses its load-balancing flag, and the state is pointed at a flagged copy named
        /// LoadBalancingWorkName.
        /// </summary>
        public void FixAdHocTaskUsedAsLoadBalancingWork(IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> taskLists)
        {
            // Only the first tuple seen for a given statenum is processed; later tuples for the
            // same state are skipped, so each state gets exactly one copy.
            var updatedLifeCycleStates = new HashSet<long>();
            // Task list ids whose flag has already been cleared and written, so a task list shared
            // by several states is updated only once.
            var updatedAdHocTaskLists = new HashSet<long>();
            var databaseContext = new DatabaseContext(_dataSourceName);

            foreach(var taskListItem in taskLists)
            {
                if(updatedLifeCycleStates.Contains(taskListItem.Item3.statenum))
                {
                    continue;
                }

                var adhocTask = taskListItem.Item1;
                if(FlagUtils.IsFlagSet(adhocTask.flags, TaskListFlags.REFERENCED_AS_LOAD_BALANCING_WORK)
                    && !updatedAdHocTaskLists.Contains(adhocTask.tasklistnum))
                {
                    // The update query sets name and flags together, so the current name is passed
                    // back unchanged and only the cleared flag is new.
                    adhocTask.flags = FlagUtils.SetFlag(adhocTask.flags, TaskListFlags.REFERENCED_AS_LOAD_BALANCING_WORK, false);
                    databaseContext.Execute(_updateTasklistNameAndFlagsQuery, adhocTask.tasklistname, adhocTask.flags, adhocTask.tasklistnum);
                    updatedAdHocTaskLists.Add(adhocTask.tasklistnum);
                }

                // Worked case: tuples for states 7, 7 and 9 all reference task list 3, which has
                // the flag. State 7 clears the flag on 3 and gets a copy. The second state 7 is
                // skipped. State 9 does not clear the flag again, because 3 is already in the set,
                // but it still gets its own copy.
                tasklist systemCopyTask;
                // When the task list and the state share a scope, a shallow copy of the task list
                // is made. Otherwise a deep copy is created in the state's scope.
                if(adhocTask.scope == taskListItem.Item3.scope)
                {
                    systemCopyTask = ShallowCopyTasklist(adhocTask.tasklistnum);
                }
                else
                {
                    systemCopyTask = DeepCopyTaskList(adhocTask.tasklistnum, taskListItem.Item3.scope, 0);
                }
                // The copy carries the flag the original just lost and takes the fixed
                // load-balancing name. Both are written in one update on the copy's id.
                systemCopyTask.flags = FlagUtils.SetFlag(systemCopyTask.flags, TaskListFlags.REFERENCED_AS_LOAD_BALANCING_WORK, true);
                databaseContext.Execute(_updateTasklistNameAndFlagsQuery, LoadBalancingWorkName, systemCopyTask.flags, systemCopyTask.tasklistnum);
                // Re-points the state's load-balancing work to the copy. The state is recorded
                // only after all its writes have been issued.
                databaseContext.Execute(_modifyQueueLBWorkQuery, systemCopyTask.tasklistnum, taskListItem.Item3.statenum);
                updatedLifeCycleStates.Add(taskListItem.Item3.statenum);
            }
        }

        /// <summary>
        /// Loads every row the multi-life-cycle query returns for the given life-cycle ids, as
        /// (task list, link, state) tuples for FixAdHocTaskUsedInMultipleLifeCycles.
        /// </summary>
        public IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedInMultipleLifeCycles(IEnumerable<long> lifeCycleIds) 
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var adhocTaskDataList = new List<Tuple<tasklist, lcstatextasklist, lcstate>>();

            // Ids are sent in batches of at most 1000 per query. For example, 2500 ids give three
            // queries of 1000, 1000 and 500 ids. An empty input runs no query and returns an empty
            // array.
            foreach(var lifeCycleIdChunk in lifeCycleIds.Chunk(1000))
            {
                var lifeCycleIdLookup = new InClauseList(lifeCycleIdChunk);
                // Each result row holds three data objects, which are read in the order task list,
                // link, state to build the tuple.
                var getAdhocTaskDataList = databaseContext.Execute(_getAdHocTasksUsedInMultiLifeCyclesQuery, lifeCycleIdLookup)
                                                          .Select(o => {
                                                            return new Tuple<tasklist, lcstatextasklist, lcstate>
                                                            (
                                                                 o.GetDataObject<tasklist>()
                                                                ,o.GetDataObject<lcstatextasklist>()
                                                                ,o.GetDataObject<lcstate>()
                                                            );
                                                        });
                 
                 // AddRange enumerates the lazy Select at once, so each chunk's rows are read
                 // before the next chunk's query runs.
                 adhocTaskDataList.AddRange(getAdhocTaskDataList);
             }
            

            return adhocTaskDataList.ToArray();
        }

        /// <summary>
        /// For each task list id named by the links, every scope group other than the task list's
        /// own scope gets one deep copy. All links in that group are then moved to the copy.
        /// </summary>
        public void FixAdHocTaskUsedInMultipleLifeCycles(IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> adhocTasks)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            // Grouping uses the link's tasklistnum, so all tuples that refer to the same ad hoc
            // task list end up together.
            var adHocTaskGroups = adhocTasks.GroupBy(o => o.Item2.tasklistnum);

            foreach(var adHocTaskGroup in adHocTaskGroups)
            {
                // Takes the first task list object in the group whose id matches the group key.
                // First throws InvalidOperationException if no tuple in the group carries a
                // matching task list.
                var adhocTaskDefinition = adHocTaskGroup.Select(o => o.Item1)
                                        .Where(o => o.tasklistnum == adHocTaskGroup.Key)
                                        .First();
                // Tuples are split by the scope of their life-cycle state. One copy is then made
                // per distinct foreign scope rather than one per state.
                var taskScopeIdGroup = adHocTaskGroup.GroupBy(o => o.Item3.scope);
                
                foreach(var taskScope in taskScopeIdGroup)
                {
                    // Links in the task list's own scope are left pointing at the original.
                    if(taskScope.Key != adhocTaskDefinition.scope)
                    {
                        // The set is created anew for each scope group, so it only suppresses
                        // repeats inside that group.
                        var updatedLifeCycleStates = new HashSet<long>();
                        // One deep copy serves every state in this scope; the third argument is
                        // passed as 0.
                        var newAdhocTask = DeepCopyTaskList(adhocTaskDefinition.tasklistnum, taskScope.Key, 0);
                        foreach(var taskProperties in taskScope)
                        {
                            if(!updatedLifeCycleStates.Contains(taskProperties.Item3.statenum))
                            {
                                // The update is keyed by the link's state number and old task list
                                // id, and it replaces that link's task list with the copy.
                                databaseContext.Execute(_modifyQueueAdHocTaskIDQuery, newAdhocTask.tasklistnum, taskProperties.Item2.statenum, taskProperties.Item2.tasklistnum);
                                updatedLifeCycleStates.Add(taskProperties.Item2.statenum);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the life-cycle duplicate-name query with no parameters and returns each row as an
        /// ItemIdAndName of kind LifeCycle.
        /// </summary>
        public ItemIdAndName[] GetLifeCyclesContainingDuplicateNames()
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var lifeCyclesContainingDuplicateNames = databaseContext.Execute(_getLifeCyclesContainingDuplicateNamesQuery)
                                                           .Select(o => {
                                                             var lifeCycleData = o.GetDataObject<lifecycle>();
                                                             return new ItemIdAndName(lifeCycleData.lcnum
                                                                                     ,lifeCycleData.lifecyclename
                                                                                     ,ItemKind.LifeCycle);
                                                         });
            return lifeCyclesContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Renames all but one life cycle in each same-name group to "Name(n)", using the lowest n,
        /// counting up from the group's current value, that the name query does not already return.
        /// </summary>
        public void RenameLifeCycles(IEnumerable<ItemIdAndName> lifeCycles)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);

            // Grouping is by exact name. The first item in each group, in input order, keeps its
            // name, and a group of one is left untouched.
            var duplicateNameLifeCyclesGroup = lifeCycles.GroupBy(o => o.Name);

            foreach(var lifeCycleGroup in duplicateNameLifeCyclesGroup)
            {
                // The counter starts at 1 for each name group and is not reset between members of
                // a group. Later members therefore start their search from the number the previous
                // member used.
                int duplicateId = 1;
                foreach(var lifeCycle in lifeCycleGroup.Skip(1))
                {
                    // The name list is fetched again for each member after the previous rename has
                    // run. This query takes no parameter, unlike the queue, action and rule
                    // checks.
                    var getLifeCycleNames = databaseContext.Execute(_isLifeCycleNameUnique)
                                            .Select(o => o.GetDataObject<lifecycle>().lifecyclename);
                    
                    // Compares with string.Equals, which is case-sensitive. For example, if
                    // "Intake(1)" is returned, "Intake(2)" is tried next.
                    while(getLifeCycleNames.Any(o => o.Equals(string.Format("{0}({1})", lifeCycle.Name, duplicateId))))
                    {
                        duplicateId++;
                    }

                    // Writes the first suffixed name that was not found, keyed by the life cycle's
                    // id.
                    databaseContext.Execute(_renameLifeCyclesQuery, string.Format("{0}({1})", lifeCycle.Name, duplicateId), lifeCycle.Id);
                }
            }
        }

        /// <summary>
        /// Runs the queue duplicate-name query once per life-cycle id, without batching. Results
        /// are appended in input order, so a repeated id adds its rows again.
        /// </summary>
        public ItemIdAndName[] GetQueuesContainingDuplicateNames(IEnumerable<long> inLifeCycleIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var queuesContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inLifeCycleIds)
            {
               var getQueuesContainingDuplicateNames = databaseContext.Execute(_getQueuesContainingDuplicateNamesQuery, lifeCycleId);

               // Ids whose query returns no rows add nothing to the list.
               if(getQueuesContainingDuplicateNames.Any())
               {
                    var stateData = getQueuesContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<lcstate>();
                            // Each state row becomes an ItemIdAndName of kind Queue, keyed by its
                            // state number.
                            return new ItemIdAndName(result.statenum, result.statename, ItemKind.Queue);
                    });
                    queuesContainingDuplicateNames.AddRange(stateData);
               }
            }

            return queuesContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Renames duplicate queues in the same way as RenameLifeCycles: the first queue of each
        /// name group keeps its name, and the rest get "Name(n)" suffixes.
        /// </summary>
        public void RenameQueues(IEnumerable<ItemIdAndName> queues)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var duplicateNameQueuesGroup = queues.GroupBy(o => o.Name);

            foreach(var queueGroup in duplicateNameQueuesGroup)
            {
                int duplicateId = 1;
                foreach(var queue in queueGroup.Skip(1))
                {
                    // The existing names are read by a query that takes the queue's own id, so the
                    // taken names come from that query's result for this queue.
                    var getStateNames = databaseContext.Execute(_isQueueNameUnique, queue.Id)
                                            .Select(o => o.GetDataObject<lcstate>().statename);
                    
                    while(getStateNames.Any(o => o.Equals(string.Format("{0}({1})", queue.Name, duplicateId))))
                    {
                        duplicateId++;
                    }

                    // Renames the queue by its state id to the first suffixed name not found in
                    // that list.
                    databaseContext.Execute(_renameQueuesQuery, string.Format("{0}({1})", queue.Name, duplicateId), queue.Id);
                }
            }
        }

        /// <summary>
        /// Runs one query per life-cycle id and maps the action rows to ItemIdAndName of kind
        /// Action, keyed by actionnum.
        /// </summary>
        public ItemIdAndName[] GetActionsScopedToLifeCycleContainingDuplicateNames(IEnumerable<long> inLifeCycleIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var actionsScopedToLifeCycleContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inLifeCycleIds)
            {
               var getActionsScopedToLifeCycleContainingDuplicateNames = databaseContext.Execute(_getActionsScopedToLifeCycleContainingDuplicateNamesQuery, lifeCycleId);

               if(getActionsScopedToLifeCycleContainingDuplicateNames.Any())
               {
                    var actionData = getActionsScopedToLifeCycleContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<action>();
                            return new ItemIdAndName(result.actionnum, result.actionname, ItemKind.Action);
                    });
                    actionsScopedToLifeCycleContainingDuplicateNames.AddRange(actionData);
               }
            }

            return actionsScopedToLifeCycleContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Runs the same per-id loop as the life-cycle variant, with each id passed as the single
        /// parameter of the API-task action query.
        /// </summary>
        public ItemIdAndName[] GetActionsScopedToApiTaskContainingDuplicateNames(IEnumerable<long> inApiTaskIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var actionsScopedToApiTaskContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inApiTaskIds)
            {
               var getActionsScopedToApiTaskContainingDuplicateNames = databaseContext.Execute(_getActionsScopedToApiTaskContainingDuplicateNamesQuery, lifeCycleId);

               if(getActionsScopedToApiTaskContainingDuplicateNames.Any())
               {
                    var actionData = getActionsScopedToApiTaskContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<action>();
                            return new ItemIdAndName(result.actionnum, result.actionname, ItemKind.Action);
                    });
                    actionsScopedToApiTaskContainingDuplicateNames.AddRange(actionData);
               }
            }

            return actionsScopedToApiTaskContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Runs the same per-id loop, using the system-task action query.
        /// </summary>
        public ItemIdAndName[] GetActionsScopedToSystemTaskContainingDuplicateNames(IEnumerable<long> inSystemTaskIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var actionsScopedToSystemTaskContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inSystemTaskIds)
            {
               var getActionsScopedToSystemTaskContainingDuplicateNames = databaseContext.Execute(_getActionsScopedToSystemTaskContainingDuplicateNamesQuery, lifeCycleId);

               if(getActionsScopedToSystemTaskContainingDuplicateNames.Any())
               {
                    var actionData = getActionsScopedToSystemTaskContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<action>();
                            return new ItemIdAndName(result.actionnum, result.actionname, ItemKind.Action);
                    });
                    actionsScopedToSystemTaskContainingDuplicateNames.AddRange(actionData);
               }
            }

            return actionsScopedToSystemTaskContainingDuplicateNames.ToArray();
        }
        
        /// <summary>
        /// Runs the same per-id loop, using the system-event action query.
        /// </summary>
        public ItemIdAndName[] GetActionsScopedToSystemEventContainingDuplicateNames(IEnumerable<long> inSystemEventIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var actionsScopedToSystemEventContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inSystemEventIds)
            {
               var getActionsScopedToSystemEventContainingDuplicateNames = databaseContext.Execute(_getActionsScopedToSystemEventContainingDuplicateNamesQuery, lifeCycleId);

               if(getActionsScopedToSystemEventContainingDuplicateNames.Any())
               {
                    var actionData = getActionsScopedToSystemEventContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<action>();
                            return new ItemIdAndName(result.actionnum, result.actionname, ItemKind.Action);
                    });
                    actionsScopedToSystemEventContainingDuplicateNames.AddRange(actionData);
               }
            }

            return actionsScopedToSystemEventContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Renames duplicate actions: the first action in each name group keeps its name, and the
        /// rest get "Name(n)". The taken names come from _isActionNameUnique, run with each
        /// action's id.
        /// </summary>
        public void RenameActions(IEnumerable<ItemIdAndName> actions)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var duplicateNameActionsGroup = actions.GroupBy(o => o.Name);

            foreach(var actionGroup in duplicateNameActionsGroup)
            {
                int duplicateId = 1;
                foreach(var action in actionGroup.Skip(1))
                {
                    var getActionNames = databaseContext.Execute(_isActionNameUnique, action.Id)
                                            .Select(o => o.GetDataObject<action>().actionname);
                    
                    // The counter carries over within a group. For example, two extra "Approve"
                    // actions with no "Approve(…)" names returned become "Approve(1)" and, if the
                    // second lookup returns "Approve(1)", "Approve(2)".
                    while(getActionNames.Any(o => o.Equals(string.Format("{0}({1})", action.Name, duplicateId))))
                    {
                        duplicateId++;
                    }

                    databaseContext.Execute(_renameActionsQuery, string.Format("{0}({1})", action.Name, duplicateId), action.Id);
                }
            }
        }

        /// <summary>
        /// Runs one query per life-cycle id and maps the rule rows to ItemIdAndName of kind Rule,
        /// keyed by rulenum.
        /// </summary>
        public ItemIdAndName[] GetRulesScopedToLifeCycleContainingDuplicateNames(IEnumerable<long> inLifeCycleIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var rulesScopedToLifeCycleContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inLifeCycleIds)
            {
               var getRulesScopedToLifeCycleContainingDuplicateNames = databaseContext.Execute(_getRulesScopedToLifeCycleContainingDuplicateNamesQuery, lifeCycleId);

               if(getRulesScopedToLifeCycleContainingDuplicateNames.Any())
               {
                    var ruleData = getRulesScopedToLifeCycleContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<ruletable>();
                            return new ItemIdAndName(result.rulenum, result.rulename, ItemKind.Rule);
                    });
                    rulesScopedToLifeCycleContainingDuplicateNames.AddRange(ruleData);
               }
            }

            return rulesScopedToLifeCycleContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Runs the same per-id rule loop, using the API-task rule query.
        /// </summary>
        public ItemIdAndName[] GetRulesScopedToApiTaskContainingDuplicateNames(IEnumerable<long> inApiTaskIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var rulesScopedToApiTaskContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inApiTaskIds)
            {
               var getRulesScopedToApiTaskContainingDuplicateNames = databaseContext.Execute(_getRulesScopedToApiTaskContainingDuplicateNamesQuery, lifeCycleId);

               if(getRulesScopedToApiTaskContainingDuplicateNames.Any())
               {
                    var ruleData = getRulesScopedToApiTaskContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<ruletable>();
                            return new ItemIdAndName(result.rulenum, result.rulename, ItemKind.Rule);
                    });
                    rulesScopedToApiTaskContainingDuplicateNames.AddRange(ruleData);
               }
            }

            return rulesScopedToApiTaskContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Runs the same per-id rule loop, using the system-task rule query.
        /// </summary>
        public ItemIdAndName[] GetRulesScopedToSystemTaskContainingDuplicateNames(IEnumerable<long> inSystemTaskIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var rulesScopedToSystemTaskContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inSystemTaskIds)
            {
               var getRulesScopedToSystemTaskContainingDuplicateNames = databaseContext.Execute(_getRulesScopedToSystemTaskContainingDuplicateNamesQuery, lifeCycleId);

               if(getRulesScopedToSystemTaskContainingDuplicateNames.Any())
               {
                    var ruleData = getRulesScopedToSystemTaskContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<ruletable>();
                            return new ItemIdAndName(result.rulenum, result.rulename, ItemKind.Rule);
                    });
                    rulesScopedToSystemTaskContainingDuplicateNames.AddRange(ruleData);
               }
            }

            return rulesScopedToSystemTaskContainingDuplicateNames.ToArray();
        }
        
        /// <summary>
        /// Runs the same per-id rule loop, using the system-event rule query.
        /// </summary>
        public ItemIdAndName[] GetRulesScopedToSystemEventContainingDuplicateNames(IEnumerable<long> inSystemEventIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var rulesScopedToSystemEventContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inSystemEventIds)
            {
               var getRulesScopedToSystemEventContainingDuplicateNames = databaseContext.Execute(_getRulesScopedToSystemEventContainingDuplicateNamesQuery, lifeCycleId);

               if(getRulesScopedToSystemEventContainingDuplicateNames.Any())
               {
                    var ruleData = getRulesScopedToSystemEventContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<ruletable>();
                            return new ItemIdAndName(result.rulenum, result.rulename, ItemKind.Rule);
                    });
                    rulesScopedToSystemEventContainingDuplicateNames.AddRange(ruleData);
               }
            }

            return rulesScopedToSystemEventContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Renames duplicate rules like RenameActions: names are grouped exactly, the first rule in
        /// each group keeps its name, and the others get the first free "Name(n)" from the
        /// _isRuleNameUnique lookup keyed by the rule's id.
        /// </summary>
        public void RenameRules(IEnumerable<ItemIdAndName> rules)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var duplicateNameRulesGroup = rules.GroupBy(o => o.Name);

            foreach(var ruleGroup in duplicateNameRulesGroup)
            {
                int duplicateId = 1;
                foreach(var rule in ruleGroup.Skip(1))
                {
                    var getRuleNames = databaseContext.Execute(_isRuleNameUnique, rule.Id)
                                            .Select(o => o.GetDataObject<ruletable>().rulename);
                    
                    while(getRuleNames.Any(o => o.Equals(string.Format("{0}({1})", rule.Name, duplicateId))))
                    {
                        duplicateId++;
                    }

                    databaseContext.Execute(_renameRulesQuery, string.Format("{0}({1})", rule.Name, duplicateId), rule.Id);
                }
            }
        }

        /// <summary>
        /// Runs one query per life-cycle id and maps the task list rows to ItemIdAndName of kind
        /// TaskList, keyed by tasklistnum.
        /// </summary>
        public ItemIdAndName[] GetTaskListsScopedToLifeCycleContainingDuplicateNames(IEnumerable<long> inLifeCycleIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var taskListsScopedToLifeCycleContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inLifeCycleIds)
            {
               var getTaskListsScopedToLifeCycleContainingDuplicateNames = databaseContext.Execute(_getTaskListsScopedToLifeCycleContainingDuplicateNamesQuery, lifeCycleId);

               if(getTaskListsScopedToLifeCycleContainingDuplicateNames.Any())
               {
                    var taskListData = getTaskListsScopedToLifeCycleContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<tasklist>();
                            return new ItemIdAndName(result.tasklistnum, result.tasklistname, ItemKind.TaskList);
                    });
                    taskListsScopedToLifeCycleContainingDuplicateNames.AddRange(taskListData);
               }
            }

            return taskListsScopedToLifeCycleContainingDuplicateNames.ToArray();
        }

        /// <summary>
        /// Runs the same per-id task list loop, with each id passed to the API-task task list
        /// query.
        /// </summary>
        public ItemIdAndName[] GetTaskListsScopedToApiTaskContainingDuplicateNames(IEnumerable<long> inApiTaskIds)
        {
            var databaseContext = new DatabaseContext(_dataSourceName);
            var taskListsScopedToApiTaskContainingDuplicateNames = new List<ItemIdAndName>();
            foreach(var lifeCycleId in inApiTaskIds)
            {
               var getTaskListsScopedToApiTaskContainingDuplicateNames = databaseContext.Execute(_getTaskListsScopedToApiTaskContainingDuplicateNamesQuery, lifeCycleId);

               if(getTaskListsScopedToApiTaskContainingDuplicateNames.Any())
               {
                    var taskListData = getTaskListsScopedToApiTaskContainingDuplicateNames.Select(o => {
                            var result = o.GetDataObject<tasklist>();
                            return new ItemIdAndName(result.tasklistnum, result.tasklistname, ItemKind.TaskList);
                    });
                    taskListsScopedToApiTaskContainingDuplicateNames.AddRange(taskListData);
               }
            }

            return taskListsScopedToApiTaskContainingDuplicateNames.ToArray();
        }
    }
}
