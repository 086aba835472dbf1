/*
 * Finds rows in rule-related tables that still refer to rules the data access reports as deleted,
 * and repairs them unless running find-only. Each FindOrRepair override covers one scope. The
 * unscoped pass checks ruleprops and rulexkeytype. The life cycle, system task, system event and
 * API task passes check tasklistxtask rows limited to the given ids, and the life cycle pass also
 * checks lctransition. Every helper queries orphan rule ids, records them with the report
 * generator, changes rows only when findOnly is false, and returns the ids as ItemIdAndName
 * entries.
 */
using Meldanix.Workflow.Cca.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Schema = FenteLor;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
    internal sealed class RuleConfigurationRepairer : RepairerBase
	{
        /// <summary>
        /// Taken from the settings passed to the constructor and shared by every helper below, so
        /// the report covers all tables this repairer checks.
        /// </summary>
        private readonly IReportGenerator _reportGenerator;
        private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

        public RuleConfigurationRepairer(ICategory category, SystemIssuesRepairerSettings settings) : base(category, settings)
        {
            _reportGenerator = settings.ReportGenerator;
            _dataAccess = settings.SystemReferentialIntegrityDataAccess;
        }

		/// <summary>
		/// Runs when no scope ids apply and merges the results of both tables into one set.
		/// Cancellation is checked only between tables, so a table already started runs to its end
		/// before the token is observed.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_NotScoped(bool findOnly, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>();

            // Progress names the table before its query and repair run, so a slow table is
            // reported while it is being worked on.
            ReportProgressForTable<Schema.ruleprops>(progress);
			results.AddRange(DeleteOrphanRulePropRows(findOnly));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<Schema.rulexkeytype>(progress);
			results.AddRange(DeleteOrphanRulexKeyTypeRows(findOnly));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}

		/// <summary>
		/// Handles the life cycle scope in two steps: first tasklistxtask rows, then lctransition
		/// rows, both narrowed by the same lifeCycleIds.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>();

			ReportProgressForTable<Schema.tasklistxtask>(progress);
			results.AddRange(DeleteOrphanTaskListXTaskRows_LifeCycle(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<Schema.lctransition>(progress);
			results.AddRange(FixOrphanRuleOfLCTransitionRows(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}

		/// <summary>
		/// Same pattern as the life cycle pass, but only tasklistxtask is checked for the system
		/// task scope.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_SystemTask(bool findOnly, HashSet<long> systemTaskIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>();

			ReportProgressForTable<Schema.tasklistxtask>(progress);
			results.AddRange(DeleteOrphanTaskListXTaskRows_SystemTask(findOnly, systemTaskIds));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}

		protected override HashSet<ItemIdAndName> FindOrRepair_SystemEvent(bool findOnly, HashSet<long> systemEventIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>();

			ReportProgressForTable<Schema.tasklistxtask>(progress);
			results.AddRange(DeleteOrphanTaskListXTaskRows_SystemEvent(findOnly, systemEventIds));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}

		protected override HashSet<ItemIdAndName> FindOrRepair_ApiTask(bool findOnly, HashSet<long> apiTaskIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>();

			ReportProgressForTable<Schema.tasklistxtask>(progress);
			results.AddRange(DeleteOrphanTaskListXTaskRows_ApiTask(findOnly, apiTaskIds));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}

        /// <summary>
        /// Reports and optionally deletes ruleprops rows whose rule id points at a deleted rule.
        /// The returned set holds one entry per orphan id.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanRulePropRows(bool findOnly)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByRulePropRows();
            // Select is deferred, so the report generator and the HashSet at the end each
            // enumerate orphanRuleIds again and build fresh entries. Names are left empty, and
            // "rulenum" is the column recorded for each id.
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "rulenum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.ruleprops>(idsAndNames);

            // In find-only mode the report is still filled and the ids are still returned; only
            // the delete is skipped.
            if (!findOnly)
            {
                _dataAccess.DeleteRulePropRows(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }

        private HashSet<ItemIdAndName> DeleteOrphanRulexKeyTypeRows(bool findOnly)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByRulexKeyTypeRows();
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "rulenum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.rulexkeytype>(idsAndNames);

            if (!findOnly)
            {
                _dataAccess.DeleteRulexKeyTypeRows_Rule(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }

        /// <summary>
        /// The lifeCycleIds only narrow which orphan rule ids are found. The delete itself is keyed
        /// by rule id alone.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_LifeCycle(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByTaskListxTaskRows_LifeCycle(lifeCycleIds);
            // Unlike the rule tables above, tasklistxtask entries are recorded against the
            // "tasknum" column.
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.tasklistxtask>(idsAndNames);

            if (!findOnly)
            {
                // Every tasklistxtask variant ends with this same rule-keyed delete; the scope
                // changes only the query that builds orphanRuleIds.
                _dataAccess.DeleteTaskListXTaskRows_Rule(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }

        /// <summary>
        /// Same steps as the life cycle variant, but orphan ids are searched among rows tied to the
        /// given system tasks.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_SystemTask(bool findOnly, IEnumerable<long> systemTaskIds)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemTask(systemTaskIds);
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.tasklistxtask>(idsAndNames);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_Rule(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }

        /// <summary>
        /// Same steps, with the orphan search limited to the given system events.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_SystemEvent(bool findOnly, IEnumerable<long> systemEventIds)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemEvent(systemEventIds);
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.tasklistxtask>(idsAndNames);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_Rule(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }

        /// <summary>
        /// Same steps, with the orphan search limited to the given API tasks.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ApiTask(bool findOnly, IEnumerable<long> apiTaskIds)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByTaskListxTaskRows_APITask(apiTaskIds);
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "tasknum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.tasklistxtask>(idsAndNames);

            if (!findOnly)
            {
                _dataAccess.DeleteTaskListXTaskRows_Rule(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }

        /// <summary>
        /// lctransition rows are repaired through FixPreTransitionRule instead of being deleted.
        /// They are still recorded through the deleted-linking-rows report call.
        /// </summary>
        private HashSet<ItemIdAndName> FixOrphanRuleOfLCTransitionRows(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var orphanRuleIds = _dataAccess.GetDeletedRuleIdsReferencedByLCTransitioinRows(lifeCycleIds);
            // Entries here use the "rulelistnum" column, which is the reference checked on
            // lctransition.
            var idsAndNames = orphanRuleIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Rule, "rulelistnum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<Schema.lctransition>(idsAndNames);

            if (!findOnly)
            {
                _dataAccess.FixPreTransitionRule(orphanRuleIds);
            }
            return new HashSet<ItemIdAndName>(idsAndNames);
        }
    }
}
