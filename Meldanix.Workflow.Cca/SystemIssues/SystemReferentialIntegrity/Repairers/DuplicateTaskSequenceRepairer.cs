/*
 * Finds task lists that the data layer reports as holding duplicate sequence numbers within a
 * scope and, unless findOnly is set, has them resequenced. There is one override for each of the
 * life cycle, system task, system event and API task scopes, and each makes the same single pass.
 * The pass reports progress for the tasklistxtask table, runs one helper and checks cancellation.
 * The helper queries the affected task lists, hands them to the report, resequences them only when
 * findOnly is false, and returns them as ItemIdAndName values with an empty name and the TaskList
 * kind.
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
    /// Supplies only the scoped hooks of RepairerBase; no unscoped override is defined here.
    /// </summary>
    internal sealed class DuplicateTaskSequenceRepairer : RepairerBase
    {
        /// <summary>
        /// Receives the queried task lists in both find-only and repair runs.
        /// </summary>
        private readonly IReportGenerator _reportGenerator;
        /// <summary>
        /// Provides the scope-specific duplicate-sequence queries and the single
        /// ResequenceTaskLists operation that all scopes share.
        /// </summary>
        private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

        public DuplicateTaskSequenceRepairer(
            ICategory category,
            SystemIssuesRepairerSettings settings)
            : base(category, settings)
        {
            _reportGenerator = settings.ReportGenerator;
            _dataAccess = settings.SystemReferentialIntegrityDataAccess;
        }

        /// <summary>
        /// Resequences task lists within the given life cycles; with only one step, the set adds
        /// nothing beyond holding the helper's result.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(
            bool findOnly,
            HashSet<long> lifeCycleIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var tasksResequenced = new HashSet<ItemIdAndName>();

            // Progress for every scope in this class is reported against the tasklistxtask table
            // type, not tasklist.
            ReportProgressForTable<tasklistxtask>(progress);
            HashSetUtils.AddRange(tasksResequenced, ResequenceTaskListsScopedToLifeCycleWithDuplicateSequenceNumber(findOnly, lifeCycleIds));

            // Checked after the only step, so a cancellation raised during it throws after any
            // resequencing has already been done.
            cancellation.ThrowIfCancellationRequested();

            return tasksResequenced;
        }

        /// <summary>
        /// Runs the query, report and optional resequence steps for life cycle scope, and returns
        /// the results as identity-only items.
        /// </summary>
        private HashSet<ItemIdAndName> ResequenceTaskListsScopedToLifeCycleWithDuplicateSequenceNumber(
            bool findOnly,
            HashSet<long> inLifeCycleIds)
        {
            var taskListsScopedToLifeCycleWithDuplicateSequenceNumber = _dataAccess.GetTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbers(inLifeCycleIds);

            // This LINQ projection is deferred and only runs when the HashSet is built at the end,
            // after the report and resequence calls. The name is left empty and the kind is fixed,
            // so two task lists found give two items that differ only in their first field.
            var itemIdsAndNamesWithDuplicateSequenceNumber = taskListsScopedToLifeCycleWithDuplicateSequenceNumber
                .Select(o => new ItemIdAndName(o, string.Empty, ItemKind.TaskList));

            // The report receives the whole query result, not a projection of ids, and it is
            // written in both modes.
            _reportGenerator.AddResequencedTaskLists(taskListsScopedToLifeCycleWithDuplicateSequenceNumber);

            // In find-only mode, sequence numbers are left as they are.
            if (!findOnly)
            {
                _dataAccess.ResequenceTaskLists(taskListsScopedToLifeCycleWithDuplicateSequenceNumber);
            }

            return new HashSet<ItemIdAndName>(itemIdsAndNamesWithDuplicateSequenceNumber);
        }

        /// <summary>
        /// Same single pass as the life cycle scope, restricted to the given system task ids.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_SystemTask(
            bool findOnly,
            HashSet<long> systemTaskIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var tasksResequenced = new HashSet<ItemIdAndName>();

            ReportProgressForTable<tasklistxtask>(progress);
            HashSetUtils.AddRange(tasksResequenced, ResequenceTaskListsScopedToSystemTaskWithDuplicateSequenceNumber(findOnly, systemTaskIds));

            cancellation.ThrowIfCancellationRequested();

            return tasksResequenced;
        }

        /// <summary>
        /// Queries task lists under the given system tasks, then reports, optionally resequences
        /// and projects them exactly as the life cycle helper does.
        /// </summary>
        private HashSet<ItemIdAndName> ResequenceTaskListsScopedToSystemTaskWithDuplicateSequenceNumber(
            bool findOnly,
            HashSet<long> inSystemTaskIds)
        {
            var taskListsScopedToSystemTaskWithDuplicateSequenceNumber = _dataAccess.GetTaskListsScopedToSystemTaskContainingDuplicateSequenceNumbers(inSystemTaskIds);

            var itemIdsAndNamesWithDuplicateSequenceNumber = taskListsScopedToSystemTaskWithDuplicateSequenceNumber
                .Select(o => new ItemIdAndName(o, string.Empty, ItemKind.TaskList));

            _reportGenerator.AddResequencedTaskLists(taskListsScopedToSystemTaskWithDuplicateSequenceNumber);

            if (!findOnly)
            {
                _dataAccess.ResequenceTaskLists(taskListsScopedToSystemTaskWithDuplicateSequenceNumber);
            }

            return new HashSet<ItemIdAndName>(itemIdsAndNamesWithDuplicateSequenceNumber);
        }

        /// <summary>
        /// Same single pass, restricted to the given system event ids.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_SystemEvent(
            bool findOnly,
            HashSet<long> systemEventIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var tasksResequenced = new HashSet<ItemIdAndName>();

            ReportProgressForTable<tasklistxtask>(progress);
            HashSetUtils.AddRange(tasksResequenced, ResequenceTaskListsScopedToSystemEventWithDuplicateSequenceNumber(findOnly, systemEventIds));

            cancellation.ThrowIfCancellationRequested();

            return tasksResequenced;
        }

        /// <summary>
        /// Query for the system event scope; the rest of the steps match the other helpers.
        /// </summary>
        private HashSet<ItemIdAndName> ResequenceTaskListsScopedToSystemEventWithDuplicateSequenceNumber(
            bool findOnly,
            HashSet<long> inSystemEventIds)
        {
            var taskListsScopedToSystemEventWithDuplicateSequenceNumber = _dataAccess.GetTaskListsScopedToSystemEventContainingDuplicateSequenceNumbers(inSystemEventIds);

            var itemIdsAndNamesWithDuplicateSequenceNumber = taskListsScopedToSystemEventWithDuplicateSequenceNumber
                .Select(o => new ItemIdAndName(o, string.Empty, ItemKind.TaskList));

            _reportGenerator.AddResequencedTaskLists(taskListsScopedToSystemEventWithDuplicateSequenceNumber);

            if (!findOnly)
            {
                _dataAccess.ResequenceTaskLists(taskListsScopedToSystemEventWithDuplicateSequenceNumber);
            }

            return new HashSet<ItemIdAndName>(itemIdsAndNamesWithDuplicateSequenceNumber);
        }

        /// <summary>
        /// Same single pass, restricted to the given API task ids.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_ApiTask(
            bool findOnly,
            HashSet<long> apiTaskIds,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            var tasksResequenced = new HashSet<ItemIdAndName>();

            ReportProgressForTable<tasklistxtask>(progress);
            HashSetUtils.AddRange(tasksResequenced, ResequenceTaskListsScopedToApiTaskWithDuplicateSequenceNumber(findOnly, apiTaskIds));

            cancellation.ThrowIfCancellationRequested();

            return tasksResequenced;
        }

        /// <summary>
        /// Query for the API task scope, then the shared report, resequence and projection steps.
        /// </summary>
        private HashSet<ItemIdAndName> ResequenceTaskListsScopedToApiTaskWithDuplicateSequenceNumber(
            bool findOnly,
            HashSet<long> inApiTaskIds)
        {
            var taskListsScopedToApiTaskWithDuplicateSequenceNumber = _dataAccess.GetTaskListsScopedToApiTaskContainingDuplicateSequenceNumbers(inApiTaskIds);

            var itemIdsAndNamesWithDuplicateSequenceNumber = taskListsScopedToApiTaskWithDuplicateSequenceNumber
                .Select(o => new ItemIdAndName(o, string.Empty, ItemKind.TaskList));

            _reportGenerator.AddResequencedTaskLists(taskListsScopedToApiTaskWithDuplicateSequenceNumber);

            if (!findOnly)
            {
                _dataAccess.ResequenceTaskLists(taskListsScopedToApiTaskWithDuplicateSequenceNumber);
            }

            return new HashSet<ItemIdAndName>(itemIdsAndNamesWithDuplicateSequenceNumber);
        }
    }
}
