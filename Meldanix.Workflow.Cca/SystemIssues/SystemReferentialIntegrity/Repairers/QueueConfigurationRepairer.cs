/*
 * Finds, and in repair mode deletes, rows that still reference queues which no longer exist. The
 * unscoped step checks advancedstate on every call. The life cycle step runs only when the scope
 * holds life cycle ids, and checks lcxstate, lcstatextimer and lcstatextasklist in that order.
 * Every step reports its orphaned queue ids as Queue items with column statenum, deletes the rows
 * by queue id unless findOnly is set, and checks cancellation before the next table.
 * LifeCycleConfigurationRepairer cleans lcxstate from the life cycle side; this class cleans it
 * from the queue side.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
	using FenteLor;
	using Meldanix.Workflow.Cca.Data;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;


	internal sealed class QueueConfigurationRepairer : RepairerBase
	{
		private readonly IReportGenerator _reportGenerator;
		private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

		public QueueConfigurationRepairer(ICategory category, SystemIssuesRepairerSettings settings)
			: base(category, settings)
		{
			_reportGenerator = settings.ReportGenerator;
			_dataAccess = settings.SystemReferentialIntegrityDataAccess;
		}

		/// <summary>
		/// Runs before the scoped pass, because RepairerBase.FindOrRepair calls the unscoped step
		/// first.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_NotScoped(bool findOnly,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			ReportProgressForTable<advancedstate>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanAdvancedStateRows(findOnly));
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		/// <summary>
		/// The three tables are processed one after another and their items are merged into one
		/// set; a cancellation between tables discards that set.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds,
			IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> returnValue = new HashSet<ItemIdAndName>();

			ReportProgressForTable<lcxstate>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanLCXStateRows(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<lcstatextimer>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanLCStateXTimerRows(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgressForTable<lcstatextasklist>(progress);
			HashSetUtils.AddRange(returnValue, DeleteOrphanLCStateXTaskListRows_LifeCycle(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			return returnValue;
		}

		#region DeleteOrphan

		/// <summary>
		/// The query takes no scope ids, so the whole advancedstate table is checked.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanAdvancedStateRows(bool findOnly)
		{
			long[] objectIds = _dataAccess.GetDeletedQueueIdsReferencedByAdvancedStateRows();
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, "statenum"));

			// The ids are reported in find and repair mode alike, before any delete.
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<advancedstate>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteAdvancedStateRows(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// Only the query is limited by life cycle; the delete below takes the queue ids alone.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanLCXStateRows(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			long[] objectIds = _dataAccess.GetDeletedQueueIdsReferencedByLCXStateRows(lifeCycleIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, "statenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcxstate>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteLCXStateRows_Queue(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// Same pattern for timer links: the ids are reported against lcstatextimer.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanLCStateXTimerRows(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			long[] objectIds = _dataAccess.GetDeletedQueueIdsReferencedByLCStateXTimerRows(lifeCycleIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, "statenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstatextimer>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteLCStateXTimerRows_Queue(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		/// <summary>
		/// Same pattern for task list links, the last table of the life cycle pass.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteOrphanLCStateXTaskListRows_LifeCycle(bool findOnly,
			IEnumerable<long> lifeCycleIds)
		{
			long[] objectIds = _dataAccess.GetDeletedQueueIdsReferencedByLCStateXTaskListRows_LifeCycle(lifeCycleIds);
			IEnumerable<TextReportGenerator.ItemIdAndNameWithColumn> objects = objectIds.Select(o =>
				new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, "statenum"));

			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstatextasklist>(objects);

			if (!findOnly)
			{
				_dataAccess.DeleteLCStateXTaskListRows_Queue(objectIds);
			}

			return new HashSet<ItemIdAndName>(objects);
		}

		#endregion
	}
}
