/*
 * Finds, and in repair mode deletes, actionxkeytype and rulexkeytype rows that still reference
 * keyword types which no longer exist, searching within the life cycle, system task, system event
 * and API task ids in the repair scope. RepairerBase.FindOrRepair calls each scoped override only
 * when its id set is non-empty. The unscoped step is not overridden, so the base returns null for
 * it. Each override handles action rows, then rule rows, and checks cancellation after each. Every
 * helper queries the orphaned ids, reports them, deletes the rows unless findOnly is true, and
 * returns them as items.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
	using FenteLor;
	using Meldanix.Workflow.Cca.Data;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;


	internal sealed class KeywordTypeConfigurationRepairer : RepairerBase
	{
		private readonly IReportGenerator _reportGenerator;
		/// <summary>
		/// Supplies one orphan query per table and scope kind, and deletes keyed by keyword type
		/// id.
		/// </summary>
		private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

		public KeywordTypeConfigurationRepairer(ICategory category, SystemIssuesRepairerSettings settings)
			: base(category, settings)
		{
			_reportGenerator = settings.ReportGenerator;
			_dataAccess = settings.SystemReferentialIntegrityDataAccess;
		}

		/// <summary>
		/// An exception from the action step stops the pass before the rule step runs; otherwise
		/// both result sets are merged.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			// The progress text carries the table type name, here actionxkeytype; nothing is
			// posted when progress is null.
			ReportProgressForTable<actionxkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanActionXKeyTypeRows_LifeCycle(findOnly, lifeCycleIds));
			// Cancellation is checked only between tables, so a query or delete that has started
			// finishes. The throw discards returnValue, and this code does not restore rows
			// already deleted.
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<rulexkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanRuleXKeyTypeRows_LifeCycle(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		/// <summary>
		/// Same two-table sequence as the life cycle pass, scoped by system task ids.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_SystemTask(bool findOnly, HashSet<long> systemTaskIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			ReportProgressForTable<actionxkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanActionXKeyTypeRows_SystemTask(findOnly, systemTaskIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<rulexkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanRuleXKeyTypeRows_SystemTask(findOnly, systemTaskIds));
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		/// <summary>
		/// Same sequence, scoped by system event ids.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_SystemEvent(bool findOnly, HashSet<long> systemEventIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			ReportProgressForTable<actionxkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanActionXKeyTypeRows_SystemEvent(findOnly, systemEventIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<rulexkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanRuleXKeyTypeRows_SystemEvent(findOnly, systemEventIds));
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		/// <summary>
		/// Same sequence, scoped by API task ids.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_ApiTask(bool findOnly, HashSet<long> apiTaskIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			ReportProgressForTable<actionxkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanActionXKeyTypeRows_ApiTask(findOnly, apiTaskIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<rulexkeytype>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanRuleXKeyTypeRows_ApiTask(findOnly, apiTaskIds));
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		#region DeleteOrphan

		/// <summary>
		/// Finds keyword type ids that no longer exist but are still referenced by actionxkeytype
		/// rows under the given life cycles, then reports them, optionally deletes the rows and
		/// returns the ids as items.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanActionXKeyTypeRows_LifeCycle(bool findOnly,
			IEnumerable<long> lifeCycleIds)
		{
			// The scope ids only narrow the search; the delete receives keyword type ids alone.
			long[] objectIds =
				_dataAccess.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_LifeCycle(lifeCycleIds);
			// Each id becomes an item with an empty name, kind KeywordType and column keytypenum;
			// for ids [101, 102], two such items are reported and returned in both modes. The
			// Select is lazy, so the report call and the HashSet constructor each enumerate it.
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			// Reporting comes before the delete and ignores findOnly, so find mode produces the
			// same report that a repair would act on.
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<actionxkeytype>(objects);

			// Find mode leaves the database untouched; in repair mode the delete is called even
			// when the id array is empty.
			if (!findOnly)
			{
				_dataAccess.DeleteActionxKeyTypeRows_KeyType(objectIds);
			}

			// An empty query result yields an empty set, which adds nothing to the caller's merge.
			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// Rule-table counterpart for life cycles: the same projection, report and delete steps,
		/// run against rulexkeytype.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanRuleXKeyTypeRows_LifeCycle(bool findOnly,
			IEnumerable<long> lifeCycleIds)
		{
			IEnumerable<long> objectIds =
				_dataAccess.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_LifeCycle(lifeCycleIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<rulexkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteRulexKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// System task version of the actionxkeytype helper; only the query differs.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanActionXKeyTypeRows_SystemTask(bool findOnly,
			IEnumerable<long> systemTaskIds)
		{
			long[] objectIds =
				_dataAccess.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_SystemTask(systemTaskIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<actionxkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteActionxKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// System task version of the rulexkeytype helper.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanRuleXKeyTypeRows_SystemTask(bool findOnly,
			IEnumerable<long> systemTaskIds)
		{
			IEnumerable<long> objectIds =
				_dataAccess.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_SystemTask(systemTaskIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<rulexkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteRulexKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// System event version of the actionxkeytype helper.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanActionXKeyTypeRows_SystemEvent(bool findOnly,
			IEnumerable<long> systemEventIds)
		{
			long[] objectIds =
				_dataAccess.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_SystemEvent(
					systemEventIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<actionxkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteActionxKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// System event version of the rulexkeytype helper.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanRuleXKeyTypeRows_SystemEvent(bool findOnly,
			IEnumerable<long> systemEventIds)
		{
			IEnumerable<long> objectIds =
				_dataAccess.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_SystemEvent(systemEventIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<rulexkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteRulexKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// API task version of the actionxkeytype helper.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanActionXKeyTypeRows_ApiTask(bool findOnly,
			IEnumerable<long> apiTaskIds)
		{
			long[] objectIds = _dataAccess.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_APITask(apiTaskIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<actionxkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteActionxKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// API task version of the rulexkeytype helper, and the last step of that pass.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanRuleXKeyTypeRows_ApiTask(bool findOnly,
			IEnumerable<long> apiTaskIds)
		{
			IEnumerable<long> objectIds = _dataAccess.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_APITask(
				apiTaskIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.KeywordType, "keytypenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<rulexkeytype>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteRulexKeyTypeRows_KeyType(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		#endregion
	}
}
