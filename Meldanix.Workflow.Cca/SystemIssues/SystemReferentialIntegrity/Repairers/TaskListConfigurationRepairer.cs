/*
 * Finds, and unless told only to find, repairs rows in task-list linking and lifecycle tables
 * whose task-list references match ids returned by the data layer's GetDeleted queries. Each
 * FindOrRepair_ override handles one kind of scope id (lifecycle, system task, system event or API
 * task). It runs a fixed series of steps, reporting progress per table and checking for
 * cancellation between steps. Every step follows one pattern: query the ids or rows for the scope
 * ids, turn them into report entries tagged with the referencing column, add those to the report
 * generator, and delete or fix only when findOnly is false. The entries from all steps are merged
 * into the single set that is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
    internal sealed class TaskListConfigurationRepairer : RepairerBase
    {
        private readonly IReportGenerator _reportGenerator;
        private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

        /// <summary>
        /// The category goes to the base; the report generator and data access are read from the
        /// settings once here and used by every step.
        /// </summary>
        public TaskListConfigurationRepairer(ICategory category, SystemIssuesRepairerSettings settings)
            : base(category, settings)
        {
            _reportGenerator = settings.ReportGenerator;
            _dataAccess = settings.SystemReferentialIntegrityDataAccess;
        }

        /// <summary>
        /// Runs eight steps for the given lifecycle ids in this order: lcstatextasklist rows;
        /// tasklistxtask rows by task list and then by child task list; lctransition pre- and
        /// post-transition tasks; then the lcstate system, user and load-balancing work references.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(
            bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            var usedItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<lcstatextasklist>(progress);
            usedItems.AddRange(DeleteOrphanLCStateXTaskListRows(findOnly, lifeCycleIds));
            // Cancellation is checked only between steps, so a step that has begun runs to
            // completion, and in repair mode the changes from earlier steps are not undone here.
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_LifeCycle(findOnly, lifeCycleIds));
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklistxtask>(progress);
            // The same table is reported a second time because this pass queries the tasknum
            // column rather than tasklistnum.
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_ChildTaskList_LifeCycle(findOnly, lifeCycleIds));
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<lctransition>(progress);
            // Both lctransition steps share one progress report and one cancellation check.
            usedItems.AddRange(FixOrphanPreTransitionTaskOfLCTransitionRows(findOnly, lifeCycleIds));
            usedItems.AddRange(FixOrphanPostTransitionTaskOfLCTransitionRows(findOnly, lifeCycleIds));
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<lcstate>(progress);
            // The three lcstate steps likewise share one progress report and one cancellation
            // check, and each reads a different lcstate column.
            usedItems.AddRange(FixOrphanSystemWorkOfQueue(findOnly, lifeCycleIds));
            usedItems.AddRange(FixOrphanUserWorkOfQueue(findOnly, lifeCycleIds));
            usedItems.AddRange(FixOrphanLoadBalancingWorkOfQueue(findOnly, lifeCycleIds));
            cancellation.ThrowIfCancellationRequested();

            return usedItems;
        }

        /// <summary>
        /// System tasks, system events and API tasks each get the same two tasklistxtask passes,
        /// scoped to their own ids: first by the tasklistnum column, then by the tasknum column.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_SystemTask(
            bool findOnly, HashSet<long> systemTaskIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            var usedItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_SystemTask(findOnly, systemTaskIds));
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_ChildTaskList_SystemTask(findOnly, systemTaskIds));
            cancellation.ThrowIfCancellationRequested();

            return usedItems;
        }

        protected override HashSet<ItemIdAndName> FindOrRepair_SystemEvent(
            bool findOnly, HashSet<long> systemEventIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            var usedItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_SystemEvent(findOnly, systemEventIds));
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_ChildTaskList_SystemEvent(findOnly, systemEventIds));
            cancellation.ThrowIfCancellationRequested();

            return usedItems;
        }

        protected override HashSet<ItemIdAndName> FindOrRepair_ApiTask(bool findOnly, HashSet<long> apiTaskIds,
            IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            var usedItems = new HashSet<ItemIdAndName>();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_ApiTask(findOnly, apiTaskIds));
            cancellation.ThrowIfCancellationRequested();

            ReportProgressForTable<tasklistxtask>(progress);
            usedItems.AddRange(DeleteOrphanTaskListXTaskRows_ChildTaskList_ApiTask(findOnly, apiTaskIds));
            cancellation.ThrowIfCancellationRequested();

            return usedItems;
        }

        /// <summary>
        /// Produces entries for every task list id the query returns for these lifecycles, in both
        /// find and repair mode. An empty query result gives an empty report and an empty set, but
        /// the delete call is still made when repairing.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanLCStateXTaskListRows(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var idsToDelete = _dataAccess.GetDeletedTaskListIdsReferencedByLCStateXTaskListRows(lifeCycleIds);

            // Names are left empty; each entry carries kind TaskList and the column tasklistnum,
            // so the report shows which column the id came from.
            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasklistnum"));
            // Reporting happens before the delete, so find mode and repair mode produce the same
            // report.
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstatextasklist>(reportEntries);

            // With findOnly set to true the step is a dry run: nothing is deleted, but the report
            // and the returned set are still filled.
            if (!findOnly)
            {
                _dataAccess.DeleteLCStateXTaskListRows_TaskList(idsToDelete);
            }

            // The returned set is built from entries for the same ids that were reported.
            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Same pattern for tasklistxtask rows scoped by lifecycle ids, deleting through the
        /// task-list-based delete.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_LifeCycle(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var idsToDelete = _dataAccess.GetDeletedTaskListIdsReferencedByTaskListXTaskRows_LifeCycle(lifeCycleIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasklistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_TaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// As above, but scoped by system task ids; it uses the same task-list-based delete.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_SystemTask(bool findOnly, IEnumerable<long> systemTaskIds)
        {
            var idsToDelete = _dataAccess.GetDeletedTaskListIdsReferencedByTaskListXTaskRows_SystemTask(systemTaskIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasklistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_TaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// As above, scoped by system event ids.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_SystemEvent(bool findOnly, IEnumerable<long> systemEventIds)
        {
            var idsToDelete = _dataAccess.GetDeletedTaskListIdsReferencedByTaskListXTaskRows_SystemEvent(systemEventIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasklistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_TaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// As above, scoped by API task ids.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ApiTask(bool findOnly, IEnumerable<long> apiTaskIds)
        {
            var idsToDelete = _dataAccess.GetDeletedTaskListIdsReferencedByTaskListXTaskRows_APITask(apiTaskIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasklistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_TaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Child-task-list variant: the entries are tagged with the column tasknum (still kind
        /// TaskList), and rows are removed through the child-task-list delete rather than the
        /// task-list one.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ChildTaskList_LifeCycle(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var idsToDelete = _dataAccess.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_LifeCycle(lifeCycleIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_ChildTaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Child-task-list variant scoped by system task ids.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ChildTaskList_SystemTask(bool findOnly, IEnumerable<long> systemTaskIds)
        {
            var idsToDelete = _dataAccess.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_SystemTask(systemTaskIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_ChildTaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Child-task-list variant scoped by system event ids.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ChildTaskList_SystemEvent(bool findOnly, IEnumerable<long> systemEventIds)
        {
            var idsToDelete = _dataAccess.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_SystemEvent(systemEventIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_ChildTaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Child-task-list variant scoped by API task ids.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ChildTaskList_ApiTask(bool findOnly, IEnumerable<long> apiTaskIds)
        {
            var idsToDelete = _dataAccess.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_APITask(apiTaskIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.TaskList, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_ChildTaskList(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// lctransition rows are fixed rather than deleted: the ids from this query go to
        /// FixPreTransitionTask, but they are reported through the same deleted-linking-rows report
        /// call as the delete steps.
        /// </summary>
        private HashSet<ItemIdAndName> FixOrphanPreTransitionTaskOfLCTransitionRows(
            bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var idsToFix = _dataAccess.GetDeletedPreTransitionTaskReferencedByLCTransitioinRows(lifeCycleIds);

            // Tagged with the preactionlistnum column so that pre- and post-transition entries
            // stay distinguishable in the report.
            var reportEntries = idsToFix.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.TaskList, "preactionlistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lctransition>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.FixPreTransitionTask(idsToFix);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Mirror of the pre-transition step, using the postactionlistnum column and
        /// FixPostTransitionTask.
        /// </summary>
        private HashSet<ItemIdAndName> FixOrphanPostTransitionTaskOfLCTransitionRows(
            bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var idsToFix = _dataAccess.GetDeletedPostTransitionTaskReferencedByLCTransitioinRows(lifeCycleIds);

            var reportEntries = idsToFix.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.TaskList, "postactionlistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lctransition>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.FixPostTransitionTask(idsToFix);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }

        /// <summary>
        /// Unlike the steps above, this query returns lcstate rows rather than ids. Each entry
        /// takes its id from the row's defsystemwork value, and the rows themselves are passed to
        /// the fix call.
        /// </summary>
        private HashSet<ItemIdAndName> FixOrphanSystemWorkOfQueue(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var lcStates = _dataAccess.GetDeletedSystemWorkReferencedByLCState(lifeCycleIds);

            // ToArray materializes the entries once, so the report and the returned set are built
            // from the same objects.
            var reportEntries = lcStates.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o.defsystemwork,
                string.Empty, ItemKind.TaskList, "defsystemwork")).ToArray();
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstate>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.FixDeletedSystemWorkReferencedByLCState(lcStates);
            }

            return new HashSet<ItemIdAndName>(reportEntries);
        }

        /// <summary>
        /// Same as the system work step, using the defuserwork column and its matching fix call.
        /// </summary>
        private HashSet<ItemIdAndName> FixOrphanUserWorkOfQueue(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var lcStates = _dataAccess.GetDeletedUserWorkReferencedByLCState(lifeCycleIds);

            var reportEntries = lcStates.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o.defuserwork,
                string.Empty, ItemKind.TaskList, "defuserwork")).ToArray();
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstate>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.FixDeletedUserWorkReferencedByLCState(lcStates);
            }

            return new HashSet<ItemIdAndName>(reportEntries);
        }

        /// <summary>
        /// Same again for the loadbalancingwork column and its fix call.
        /// </summary>
        private HashSet<ItemIdAndName> FixOrphanLoadBalancingWorkOfQueue(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var lcStates = _dataAccess.GetDeletedLoadBalancingWorkReferencedByLCState(lifeCycleIds);

            var reportEntries = lcStates.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o.loadbalancingwork,
                string.Empty, ItemKind.TaskList, "loadbalancingwork")).ToArray();
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstate>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.FixDeletedLoadBalancingWorkReferencedByLCState(lcStates);
            }

            return new HashSet<ItemIdAndName>(reportEntries);
        }
    }
}
