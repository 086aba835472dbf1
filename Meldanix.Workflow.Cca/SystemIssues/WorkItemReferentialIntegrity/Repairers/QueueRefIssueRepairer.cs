/*
 * Finds, and in repair mode removes, rows in three lifecycle tables whose statenum column points
 * at a deleted queue. FindOrRepair_LifeCycle runs the itemlc, workitemlc and workitemlcunavail
 * passes in that order. It reports progress before each pass, checks cancellation after each, and
 * unions their found ids. Each pass records its findings with the report generator before any
 * deletion, so find and repair produce the same report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FenteLor;

namespace Meldanix.Workflow.Cca.SystemIssues.WorkItemReferentialIntegrity.Repairers
{
	internal class QueueRefIssueRepairer : RepairerBase
	{
		public QueueRefIssueRepairer(ICategory category, SystemIssuesRepairerSettings settings) : base(category, settings)
		{
		}

		protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var results = new HashSet<ItemIdAndName>();

			ReportProgressForTable<itemlc>(progress);
			results.AddRange(FindOrRepair_itemlc(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<workitemlc>(progress);
			results.AddRange(FindOrRepair_workitemlc(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<workitemlcunavail>(progress);
			results.AddRange(FindOrRepair_workitemlcunavail(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}

		private HashSet<ItemIdAndName> FindOrRepair_itemlc(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			// The lookup is limited to the scoped lifecycle ids, and every found id is tagged as
			// Queue kind under statenum.
			var queueIds = _dataAccess.GetDeletedQueueIdsReferencedByItemLCRows(lifeCycleIds);
			var ids = queueIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, nameof(itemlc.statenum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<itemlc>(ids);

			if (!findOnly)
			{
				// Unlike the lookup, the delete call receives only the queue ids and not
				// lifeCycleIds, so its reach is whatever the data access method applies to those
				// queues.
				_dataAccess.DeleteItemLC_Queue(queueIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_workitemlc(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var queueIds = _dataAccess.GetDeletedQueueIdsReferencedByWorkItemLCRows(lifeCycleIds);
			var ids = queueIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, nameof(workitemlc.statenum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<workitemlc>(ids);

			if (!findOnly)
			{
				// This pass has the same shape as the itemlc pass: the found queue ids alone drive
				// the delete.
				_dataAccess.DeleteWorkItemLC_Queue(queueIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_workitemlcunavail(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var queueIds = _dataAccess.GetDeletedQueueIdsReferencedByWorkItemLCUnavailRows(lifeCycleIds);
			var ids = queueIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Queue, nameof(workitemlcunavail.statenum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<workitemlcunavail>(ids);

			if (!findOnly)
			{
				// The returned set holds one entry per found queue id for this table, and the
				// caller merges it with the other two tables' results.
				_dataAccess.DeleteWorkItemLCUnavail_Queue(queueIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}
	}
}
