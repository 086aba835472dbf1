/*
 * Finds, and optionally removes or corrects, lifecycle-scoped rows that point at deleted
 * documents, and documents whose status is returned as inconsistent with their lifecycle rows. The
 * base class calls FindOrRepair_LifeCycle with findOnly and the scoped lifecycle ids. That method
 * runs six table passes in a fixed order. Each pass queries the data access layer, records its
 * findings with the shared report generator, and changes the database only when findOnly is false.
 * The found ids from every pass are merged into one returned set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FenteLor;

namespace Meldanix.Workflow.Cca.SystemIssues.WorkItemReferentialIntegrity.Repairers
{
	internal sealed class DocumentRefIssueRepairer : RepairerBase
	{
		public DocumentRefIssueRepairer(ICategory category, SystemIssuesRepairerSettings settings) : base(category, settings)
		{
		}
		
		protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var results = new HashSet<ItemIdAndName>();

			// Progress is reported before each table and cancellation is checked after it, so a
			// cancel stops between tables. In repair mode, the tables already processed stay
			// changed.
			ReportProgressForTable<itemlc>(progress);
			results.AddRange(FindOrRepair_itemlc(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<workitemlc>(progress);
			results.AddRange(FindOrRepair_workitemlc(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<workitemlcunavail>(progress);
			results.AddRange(FindOrRepair_workitemlcunavail(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<itemlcxuser>(progress);
			results.AddRange(FindOrRepair_itemlcxuser(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<workitemlcxassignment>(progress);
			results.AddRange(FindOrRepair_workitemlcxassignment(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();
			
			ReportProgressForTable<itemdata>(progress);
			results.AddRange(FindOrRepair_itemdata(findOnly, lifeCycleIds, progress, cancellation));
			cancellation.ThrowIfCancellationRequested();

			return results;
		}
		
		private HashSet<ItemIdAndName> FindOrRepair_itemlc(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			// The ids are queried before any deletion, so the report and the returned set list the
			// same references in both find and repair mode. Each id is tagged with the column that
			// held the reference, here itemnum.
			var docIds = _dataAccess.GetDeletedDocumentIdsReferencedByItemLCRows(lifeCycleIds);
			var ids = docIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Document, nameof(itemlc.itemnum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<itemlc>(ids);

			if (!findOnly)
			{
				// The deletion is limited to the scoped lifecycle ids as well as to the found
				// document ids.
				_dataAccess.DeleteItemLC_Document(lifeCycleIds, docIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_workitemlc(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var docIds = _dataAccess.GetDeletedDocumentIdsReferencedByWorkItemLCRows(lifeCycleIds);
			// workitemlc references are recorded as WorkItem kind under the contentnum column,
			// unlike the itemlc pass, which uses Document and itemnum.
			var ids = docIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.WorkItem, nameof(workitemlc.contentnum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<workitemlc>(ids);

			if (!findOnly)
			{
				_dataAccess.DeleteWorkItemLC_Document(lifeCycleIds, docIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_workitemlcunavail(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var docIds = _dataAccess.GetDeletedDocumentIdsReferencedByWorkItemLCUnavailRows(lifeCycleIds);
			var ids = docIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.WorkItem, nameof(workitemlcunavail.contentnum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<workitemlcunavail>(ids);

			if (!findOnly)
			{
				_dataAccess.DeleteWorkItemLCUnavail_Document(lifeCycleIds, docIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_itemlcxuser(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var docIds = _dataAccess.GetDeletedDocumentIdsReferencedByItemLCxUserRows(lifeCycleIds);
			var ids = docIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Document, nameof(itemlcxuser.itemnum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<itemlcxuser>(ids);

			if (!findOnly)
			{
				_dataAccess.DeleteItemLCxUser_Document(lifeCycleIds, docIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_workitemlcxassignment(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			var docIds = _dataAccess.GetDeletedDocumentIdsReferencedByWorkItemLCxAssignmentRows(lifeCycleIds);
			var ids = docIds.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.WorkItem, nameof(workitemlcxassignment.contentnum)));
			_reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<workitemlcxassignment>(ids);

			if (!findOnly)
			{
				_dataAccess.DeleteWorkItemLCxAssignment_Document(lifeCycleIds, docIds);
			}

			return new HashSet<ItemIdAndName>(ids);
		}

		private HashSet<ItemIdAndName> FindOrRepair_itemdata(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			// Each returned pair holds a lifecycle row for a document (Item1, carrying itemnum)
			// and a status value (Item2). One document can appear in several pairs when several of
			// its rows are returned.
			var docIdAndStatus = _dataAccess.GetDocumentWithInconsistentStatus(lifeCycleIds);
			// Only document ids go into the returned set, while the report receives the full
			// pairs.
			var ids = new HashSet<ItemIdAndName>(docIdAndStatus.Select(o => new ItemIdAndName(o.Item1.itemnum, string.Empty, ItemKind.Document)));
			_reportGenerator.AddItemLCWithInconsistentStatus(docIdAndStatus);

			if (!findOnly)
			{
				// Multiple LC rows could have new statuses, but use first one we find
				var docIdToNewStatus = new Dictionary<long, long>();
				// Example: the pairs (doc 5, status 10), (doc 5, status 12) and (doc 7, status 3)
				// give the map {5→10, 7→3}. Doc 5 keeps the first status seen, and 12 is ignored.
				foreach (var item in docIdAndStatus)
				{
					if (!docIdToNewStatus.ContainsKey(item.Item1.itemnum))
					{
						docIdToNewStatus[item.Item1.itemnum] = item.Item2;
					}
				}

				// There is one update per distinct document, and each update is still restricted
				// to the scoped lifecycle ids.
				foreach (var docId in docIdToNewStatus.Keys)
				{
					_dataAccess.UpdateDocumentStatus(lifeCycleIds, docId, docIdToNewStatus[docId]);
				}
			}

			return ids;
		}
	}
}
