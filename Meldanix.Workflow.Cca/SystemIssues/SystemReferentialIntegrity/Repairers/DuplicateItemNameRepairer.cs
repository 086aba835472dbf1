/*
 * Finds workflow items whose names collide within a scope and, unless findOnly is set, renames
 * them through the data-access layer. Each FindOrRepair override handles one scope (unscoped, life
 * cycle, system task, system event, API task) and walks a fixed list of tables. For each table it
 * reports progress, runs a helper, merges the helper's items into one result set, and checks the
 * cancellation token before moving on. Every helper works in the same order: query the offending
 * rows, record their ids in the report, rename them only when findOnly is false, and return them
 * as a set. The report is filled in both modes, so a find-only run records the same rows without
 * changing data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
    /// <summary>
    /// Supplies the scope hooks of RepairerBase; the category and settings given to the constructor
    /// are passed to the base class unchanged.
    /// </summary>
    internal sealed class DuplicateItemNameRepairer : RepairerBase
    {
        /// <summary>
        /// Receives the row ids from every helper, whether or not findOnly is set.
        /// </summary>
        private readonly IReportGenerator _reportGenerator;
        /// <summary>
        /// Provides both the duplicate-name queries and the rename operations; the same instance
        /// serves every scope.
        /// </summary>
        private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

        public DuplicateItemNameRepairer(
            ICategory category,
            SystemIssuesRepairerSettings settings)
            : base(category, settings)
        {
            // Both dependencies are read from settings once, so if those settings properties later
            // return other objects, this instance keeps the ones captured here.
            _reportGenerator = settings.ReportGenerator;
            _dataAccess = settings.SystemReferentialIntegrityDataAccess;
        }

        /// <summary>
        /// Handles top-level items, meaning life cycles, system tasks and system events, each
        /// checked in its own table; the result is the union of the three steps, so with two life
        /// cycles and one system event found it holds three items.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_NotScoped(
            bool findOnly,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            // The steps share this accumulator, and because it is a HashSet an item returned by
            // more than one step appears only once, as decided by ItemIdAndName equality.
            var duplicateItems = new HashSet<ItemIdAndName>();

            // Progress is reported before each step, so the caller sees which table is being
            // worked on while its query and rename run.
            ReportProgressForTable<lifecycle>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameLifeCyclesWithDuplicateName(findOnly));

            // Cancellation is checked only between steps, so a step that has started finishes,
            // including its renames, before OperationCanceledException is thrown and the partially
            // built set is discarded.
            cancellation.ThrowIfCancellationRequested();

            // System tasks are reported against the tasklist table type, both here and in the
            // helper's report entry.
            ReportProgressForTable<tasklist>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameSystemTasksWithDuplicateName(findOnly));

            cancellation.ThrowIfCancellationRequested();

            // System events are reported against the wfevent table type.
            ReportProgressForTable<wfevent>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameSystemEventsWithDuplicateName(findOnly));

            cancellation.ThrowIfCancellationRequested();

            // Empty when no table produced a duplicate.
            return duplicateItems;
        }

        /// <summary>
        /// Queries life cycles with duplicate names across the whole system, reports their ids,
        /// renames them unless findOnly is set, and returns the queried items.
        /// </summary>
        private HashSet<ItemIdAndName> RenameLifeCyclesWithDuplicateName(
            bool findOnly)
        {
            var lifeCyclesWithDuplicateName = _dataAccess.GetLifeCyclesContainingDuplicateNames();

            // The report entry is written before any rename and in both modes; only the ids go to
            // the report, not the names.
            _reportGenerator.AddRenamedTableRowsForTableIds<lifecycle>(lifeCyclesWithDuplicateName
                .Select(o => o.Id));

            // In find-only mode the database is left untouched and the method only detects and
            // reports.
            if (!findOnly)
            {
                _dataAccess.RenameLifeCycles(lifeCyclesWithDuplicateName);
            }

            // A new set is built from the queried items, so the caller can merge results without
            // holding the data-access collection.
            return new HashSet<ItemIdAndName>(lifeCyclesWithDuplicateName);
        }

        /// <summary>
        /// Same detect, report and rename sequence as for life cycles, applied to system tasks and
        /// their rename operation.
        /// </summary>
        private HashSet<ItemIdAndName> RenameSystemTasksWithDuplicateName(
            bool findOnly)
        {
            var systemTasksWithDuplicateName = _dataAccess.GetSystemTasksContainingDuplicateNames();

            _reportGenerator.AddRenamedTableRowsForTableIds<tasklist>(systemTasksWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameSystemTasks(systemTasksWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(systemTasksWithDuplicateName);
        }

        /// <summary>
        /// Same detect, report and rename sequence, applied to system events; it is the last of the
        /// unscoped steps.
        /// </summary>
        private HashSet<ItemIdAndName> RenameSystemEventsWithDuplicateName(
            bool findOnly)
        {
            var systemEventsWithDuplicateName = _dataAccess.GetSystemEventsContainingDuplicateNames();

            _reportGenerator.AddRenamedTableRowsForTableIds<wfevent>(systemEventsWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameSystemEvents(systemEventsWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(systemEventsWithDuplicateName);
        }

        /// <summary>
        /// Checks five child tables, restricted to the given life cycle ids: queues, actions,
        /// rules, task lists and timers, in that order. The same id set is passed unchanged to
        /// every query.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(
            bool findOnly,
            HashSet<long> lifeCycleIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var duplicateItems = new HashSet<ItemIdAndName>();

            // Queues are reported against the lcstate table type, both here and in their report
            // entry.
            ReportProgressForTable<lcstate>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameQueuesWithDuplicateName(findOnly, lifeCycleIds));

            cancellation.ThrowIfCancellationRequested();

            // Actions, rules and task lists reuse the rename operations shared with the system
            // task, system event and API task scopes; only the queries are specific to life
            // cycles.
            ReportProgressForTable<action>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameActionsScopedToLifeCycleWithDuplicateName(findOnly, lifeCycleIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<ruletable>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameRulesScopedToLifeCycleWithDuplicateName(findOnly, lifeCycleIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklist>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameTaskListsScopedToLifeCycleWithDuplicateName(findOnly, lifeCycleIds));

            cancellation.ThrowIfCancellationRequested();

            // Timers are reported against the lctimer table type and are checked only in the life
            // cycle scope.
            ReportProgressForTable<lctimer>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameTimersWithDuplicateName(findOnly, lifeCycleIds));

            cancellation.ThrowIfCancellationRequested();

            // Union of all five steps; an item is kept once even if several steps return it.
            return duplicateItems;
        }

        /// <summary>
        /// Restricts the duplicate-queue query to the given life cycles, then reports the ids and
        /// renames only when findOnly is false.
        /// </summary>
        private HashSet<ItemIdAndName> RenameQueuesWithDuplicateName(
            bool findOnly,
            HashSet< long> lifeCycleIds)
        {
            var queuesWithDuplicateName = _dataAccess.GetQueuesContainingDuplicateNames(lifeCycleIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<lcstate>(queuesWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameQueues(queuesWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(queuesWithDuplicateName);
        }

        /// <summary>
        /// Finds duplicate-named actions inside the given life cycles; the rename goes through
        /// RenameActions, the same call used for the other scopes.
        /// </summary>
        private HashSet<ItemIdAndName> RenameActionsScopedToLifeCycleWithDuplicateName(
            bool findOnly,
            HashSet<long> lifeCycleIds)
        {
            var actionsScopedToLifeCycleWithDuplicateName = _dataAccess.GetActionsScopedToLifeCycleContainingDuplicateNames(lifeCycleIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<action>(actionsScopedToLifeCycleWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameActions(actionsScopedToLifeCycleWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(actionsScopedToLifeCycleWithDuplicateName);
        }

        /// <summary>
        /// Finds duplicate-named rules inside the given life cycles and renames them through the
        /// shared RenameRules.
        /// </summary>
        private HashSet<ItemIdAndName> RenameRulesScopedToLifeCycleWithDuplicateName(
            bool findOnly,
            HashSet<long> lifeCycleIds)
        {
            var rulesScopedToLifeCycleWithDuplicateName = _dataAccess.GetRulesScopedToLifeCycleContainingDuplicateNames(lifeCycleIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<ruletable>(rulesScopedToLifeCycleWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameRules(rulesScopedToLifeCycleWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(rulesScopedToLifeCycleWithDuplicateName);
        }

        /// <summary>
        /// Finds duplicate-named task lists inside the given life cycles; they are reported against
        /// the tasklist table type, the same type used for unscoped system tasks.
        /// </summary>
        private HashSet<ItemIdAndName> RenameTaskListsScopedToLifeCycleWithDuplicateName(
            bool findOnly,
            HashSet<long> lifeCycleIds)
        {
            var taskListsScopedToLifeCycleWithDuplicateName = _dataAccess.GetTaskListsScopedToLifeCycleContainingDuplicateNames(lifeCycleIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<tasklist>(taskListsScopedToLifeCycleWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameTaskLists(taskListsScopedToLifeCycleWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(taskListsScopedToLifeCycleWithDuplicateName);
        }

        /// <summary>
        /// Finds duplicate-named timers inside the given life cycles and renames them unless
        /// findOnly is set.
        /// </summary>
        private HashSet<ItemIdAndName> RenameTimersWithDuplicateName(
            bool findOnly,
            HashSet<long> lifeCycleIds)
        {
            var timersWithDuplicateName = _dataAccess.GetTimersContainingDuplicateNames(lifeCycleIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<lctimer>(timersWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameTimers(timersWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(timersWithDuplicateName);
        }

        /// <summary>
        /// Checks actions, rules and task lists restricted to the given system task ids. The system
        /// event and API task scopes follow the same three steps and rename calls and differ only
        /// in their queries.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_SystemTask(
            bool findOnly,
            HashSet<long> systemTaskIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var duplicateItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<action>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameActionsScopedToSystemTaskWithDuplicateName(findOnly, systemTaskIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<ruletable>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameRulesScopedToSystemTaskWithDuplicateName(findOnly, systemTaskIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklist>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameTaskListsScopedToSystemTaskWithDuplicateName(findOnly, systemTaskIds));

            cancellation.ThrowIfCancellationRequested();

            return duplicateItems;
        }

        /// <summary>
        /// Scope-specific query for actions under system tasks; reporting and the RenameActions
        /// call match the other scopes.
        /// </summary>
        private HashSet<ItemIdAndName> RenameActionsScopedToSystemTaskWithDuplicateName(
            bool findOnly,
            HashSet<long> systemTaskIds)
        {
            var actionsScopedToSystemTaskWithDuplicateName = _dataAccess.GetActionsScopedToSystemTaskContainingDuplicateNames(systemTaskIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<action>(actionsScopedToSystemTaskWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameActions(actionsScopedToSystemTaskWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(actionsScopedToSystemTaskWithDuplicateName);
        }

        /// <summary>
        /// Scope-specific query for rules under system tasks, then the shared report and
        /// RenameRules steps.
        /// </summary>
        private HashSet<ItemIdAndName> RenameRulesScopedToSystemTaskWithDuplicateName(
            bool findOnly,
            HashSet<long> systemTaskIds)
        {
            var rulesScopedToSystemTaskWithDuplicateName = _dataAccess.GetRulesScopedToSystemTaskContainingDuplicateNames(systemTaskIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<ruletable>(rulesScopedToSystemTaskWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameRules(rulesScopedToSystemTaskWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(rulesScopedToSystemTaskWithDuplicateName);
        }

        /// <summary>
        /// Scope-specific query for task lists under system tasks, then the shared report and
        /// RenameTaskLists steps.
        /// </summary>
        private HashSet<ItemIdAndName> RenameTaskListsScopedToSystemTaskWithDuplicateName(
            bool findOnly,
            HashSet<long> systemTaskIds)
        {
            var taskListsScopedToSystemTaskWithDuplicateName = _dataAccess.GetTaskListsScopedToSystemTaskContainingDuplicateNames(systemTaskIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<tasklist>(taskListsScopedToSystemTaskWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameTaskLists(taskListsScopedToSystemTaskWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(taskListsScopedToSystemTaskWithDuplicateName);
        }

        /// <summary>
        /// Checks the same three tables as the system task scope, restricted to the given system
        /// event ids.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_SystemEvent(
            bool findOnly,
            HashSet<long> systemEventIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var duplicateItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<action>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameActionsScopedToSystemEventWithDuplicateName(findOnly, systemEventIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<ruletable>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameRulesScopedToSystemEventWithDuplicateName(findOnly, systemEventIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklist>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameTaskListsScopedToSystemEventWithDuplicateName(findOnly, systemEventIds));

            cancellation.ThrowIfCancellationRequested();

            return duplicateItems;
        }

        /// <summary>
        /// Query for actions under the given system events; the rename is skipped in find-only
        /// mode.
        /// </summary>
        private HashSet<ItemIdAndName> RenameActionsScopedToSystemEventWithDuplicateName(
            bool findOnly,
            HashSet<long> systemEventIds)
        {
            var actionsScopedToSystemEventWithDuplicateName = _dataAccess.GetActionsScopedToSystemEventContainingDuplicateNames(systemEventIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<action>(actionsScopedToSystemEventWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameActions(actionsScopedToSystemEventWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(actionsScopedToSystemEventWithDuplicateName);
        }

        /// <summary>
        /// Query for rules under the given system events; the report entry is written in both
        /// modes.
        /// </summary>
        private HashSet<ItemIdAndName> RenameRulesScopedToSystemEventWithDuplicateName(
            bool findOnly,
            HashSet<long> systemEventIds)
        {
            var rulesScopedToSystemEventWithDuplicateName = _dataAccess.GetRulesScopedToSystemEventContainingDuplicateNames(systemEventIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<ruletable>(rulesScopedToSystemEventWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameRules(rulesScopedToSystemEventWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(rulesScopedToSystemEventWithDuplicateName);
        }

        /// <summary>
        /// Query for task lists under the given system events, reported against the tasklist table
        /// type.
        /// </summary>
        private HashSet<ItemIdAndName> RenameTaskListsScopedToSystemEventWithDuplicateName(
            bool findOnly,
            HashSet<long> systemEventIds)
        {
            var taskListsScopedToSystemEventWithDuplicateName = _dataAccess.GetTaskListsScopedToSystemEventContainingDuplicateNames(systemEventIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<tasklist>(taskListsScopedToSystemEventWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameTaskLists(taskListsScopedToSystemEventWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(taskListsScopedToSystemEventWithDuplicateName);
        }

        /// <summary>
        /// Checks actions, rules and task lists restricted to the given API task ids, with the same
        /// progress, merge and cancellation pattern as the other scopes.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_ApiTask(
            bool findOnly,
            HashSet<long> apiTaskIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var duplicateItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<action>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameActionsScopedToApiTaskWithDuplicateName(findOnly, apiTaskIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<ruletable>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameRulesScopedToApiTaskWithDuplicateName(findOnly, apiTaskIds));

            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklist>(progress);
            HashSetUtils.AddRange(duplicateItems, RenameTaskListsScopedToApiTaskWithDuplicateName(findOnly, apiTaskIds));

            cancellation.ThrowIfCancellationRequested();

            return duplicateItems;
        }

        /// <summary>
        /// Query for actions under the given API tasks, then the shared report and RenameActions
        /// steps.
        /// </summary>
        private HashSet<ItemIdAndName> RenameActionsScopedToApiTaskWithDuplicateName(
            bool findOnly,
            HashSet<long> apiTaskIds)
        {
            var actionsScopedToApiTaskWithDuplicateName = _dataAccess.GetActionsScopedToApiTaskContainingDuplicateNames(apiTaskIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<action>(actionsScopedToApiTaskWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameActions(actionsScopedToApiTaskWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(actionsScopedToApiTaskWithDuplicateName);
        }

        /// <summary>
        /// Query for rules under the given API tasks, then the shared report and RenameRules steps.
        /// </summary>
        private HashSet<ItemIdAndName> RenameRulesScopedToApiTaskWithDuplicateName(
            bool findOnly,
            HashSet<long> apiTaskIds)
        {
            var rulesScopedToApiTaskWithDuplicateName = _dataAccess.GetRulesScopedToApiTaskContainingDuplicateNames(apiTaskIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<ruletable>(rulesScopedToApiTaskWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameRules(rulesScopedToApiTaskWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(rulesScopedToApiTaskWithDuplicateName);
        }

        /// <summary>
        /// Query for task lists under the given API tasks; like every helper, it returns the
        /// queried items whether or not they were renamed.
        /// </summary>
        private HashSet<ItemIdAndName> RenameTaskListsScopedToApiTaskWithDuplicateName(
            bool findOnly,
            HashSet<long> apiTaskIds)
        {
            var taskListsScopedToApiTaskWithDuplicateName = _dataAccess.GetTaskListsScopedToApiTaskContainingDuplicateNames(apiTaskIds);

            _reportGenerator.AddRenamedTableRowsForTableIds<tasklist>(taskListsScopedToApiTaskWithDuplicateName
                .Select(o => o.Id));

            if (!findOnly)
            {
                _dataAccess.RenameTaskLists(taskListsScopedToApiTaskWithDuplicateName);
            }

            return new HashSet<ItemIdAndName>(taskListsScopedToApiTaskWithDuplicateName);
        }
    }
}
