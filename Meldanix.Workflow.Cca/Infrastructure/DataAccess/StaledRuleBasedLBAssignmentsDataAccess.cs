/*
 * Finds and deletes stale rule-based LB assignment rows, both in itemlcxuser and in
 * workitemlcxassignment. A row is stale when it belongs to one of the given life cycles but no
 * itemlc or workitemlc row places the same item in the same state. The Get methods batch the
 * life-cycle ids, run NOT EXISTS queries and map each result row to a ScopedToOrphanItem that
 * pairs the state with the orphaned work item. The Delete methods remove the assignments for one
 * state and item key. Each call opens its own DatabaseContext on the stored data source name.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.SystemIssues;
using Meldanix.Workflow.Cca.SystemIssues.RuleBasedLBAssignments;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
	internal class StaledRuleBasedLBAssignmentsDataAccess : DataAccessBase, IStaledRuleBasedLBAssignmentsDataAccess
	{
		public StaledRuleBasedLBAssignmentsDataAccess(string dataSourceName)
		{
			_dataSourceName = dataSourceName;
		}

		public ScopedToOrphanItem[] GetStaledRuleBasedLBAssignmentsInLegacyLifeCycles(IEnumerable<long> inLifeCycleIds)
		{
			var context = new DatabaseContext(_dataSourceName);
			var results = new List<ScopedToOrphanItem>();

			foreach (var idBatch in inLifeCycleIds.Chunk())
			{
				// Despite its name, this list holds a batch of life-cycle ids, which are matched
				// against LCNUM.
				var caseIdCollection = new InClauseList(idBatch);
				results.AddRange(
					from o in context.Execute(_getStaledLegacyRBLBAssignmentsQuery, caseIdCollection)
					let lbAssignment = o.GetDataObject<itemlcxuser>()
					let state = o.GetDataObject<lcstate>()
					select new ScopedToOrphanItem
					{
						// Only the selected columns are read: state number, state name and item
						// number. The content class is passed as 0 and the type is fixed to
						// legacy, because this query selects no class or type column.
						ScopedToItem = new ItemIdAndName(state.statenum, state.statename, ItemKind.State),
						OrphanItem = new WorkItemInRuleBasedQueue(state.statenum, state.statename, lbAssignment.itemnum,
							0L, Data.Enumerations.WorkItemContentType.LegacyContent)
					}
				);
			}

			// An empty array comes back when no batch yields rows.
			return results.ToArray();
		}

		public ScopedToOrphanItem[] GetStaledRuleBasedLBAssignmentsInUnityLifeCycles(IEnumerable<long> inLifeCycleIds)
		{
			var context = new DatabaseContext(_dataSourceName);
			var results = new List<ScopedToOrphanItem>();

			foreach (var idBatch in inLifeCycleIds.Chunk())
			{
				var caseIdCollection = new InClauseList(idBatch);
				results.AddRange(
					from o in context.Execute(_getStaledUnityRBLBAssignmentsQuery, caseIdCollection)
					let lbAssignment = o.GetDataObject<workitemlcxassignment>()
					let state = o.GetDataObject<lcstate>()
					select new ScopedToOrphanItem
					{
						// Here the content class and content type come from the row, with
						// wfcontenttype cast straight to WorkItemContentType.
						ScopedToItem = new ItemIdAndName(state.statenum, state.statename, ItemKind.State),
						OrphanItem = new WorkItemInRuleBasedQueue(state.statenum, state.statename,
							lbAssignment.contentnum, lbAssignment.contentclassnum, (Data.Enumerations.WorkItemContentType)lbAssignment.wfcontenttype)
					}
				);
			}

			return results.ToArray();
		}

		/// <summary>
		/// queueId is matched against STATENUM and docId against ITEMNUM, consistent with the Get
		/// method passing the state number first to WorkItemInRuleBasedQueue.
		/// </summary>
		public void DeleteStaledRuleBasedLBAssignmentsInLegacyQueue(long docId, long queueId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_deleteLegacyAssignmentsQuery, queueId, docId);
		}

		/// <summary>
		/// Arguments fill the slots in order: queueId for STATENUM, then content number, then
		/// content class.
		/// </summary>
		public void DeleteStaledRuleBasedLBAssignmentsInUnityQueue(long contentId, long contentClassId, long queueId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_deleteUnityAssignmentsQuery, queueId, contentId, contentClassId);
		}

		#region Queries

		/// <summary>
		/// Example: an assignment for item 50 in state 8 is returned if no itemlc row for item 50
		/// has state 8, for instance because it now shows state 9 or the row is gone.
		/// </summary>
		private static readonly IQuery _getStaledLegacyRBLBAssignmentsQuery = Select
			.Columns(lcstate.Columns.STATENUM, lcstate.Columns.STATENAME, itemlcxuser.Columns.ITEMNUM)
			.From<itemlcxuser>().InnerJoin<lcstate>().On.Column(lcstate.Columns.STATENUM).Equals.Column(itemlcxuser.Columns.STATENUM)
			.Where.Column(itemlcxuser.Columns.LCNUM).In.Values
			.And.NotExists(
				Select.From<itemlc>()
				.Where.Column(itemlc.Columns.STATENUM).Equals.Column(itemlcxuser.Columns.STATENUM).And
				.Column(itemlc.Columns.ITEMNUM).Equals.Column(itemlcxuser.Columns.ITEMNUM)
			)
			.EndQuery;

		/// <summary>
		/// Uses the same test, but an item is identified by content number plus content class, so a
		/// workitemlc row with the same number and a different class still leaves the assignment
		/// stale.
		/// </summary>
		private static readonly IQuery _getStaledUnityRBLBAssignmentsQuery = Select
			.Columns(lcstate.Columns.STATENUM, lcstate.Columns.STATENAME,
				workitemlcxassignment.Columns.CONTENTNUM, workitemlcxassignment.Columns.CONTENTCLASSNUM,
				workitemlcxassignment.Columns.WFCONTENTTYPE)
			.From<workitemlcxassignment>().InnerJoin<lcstate>().On.Column(lcstate.Columns.STATENUM).Equals.Column(workitemlcxassignment.Columns.STATENUM)
			.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values
			.And.NotExists(
				Select.From<workitemlc>()
				.Where.Column(workitemlc.Columns.STATENUM).Equals.Column(workitemlcxassignment.Columns.STATENUM).And
				.Column(workitemlc.Columns.CONTENTNUM).Equals.Column(workitemlcxassignment.Columns.CONTENTNUM).And
				.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM)
			)
			.EndQuery;

		/// <summary>
		/// Deletes every itemlcxuser row for that state and item; there is no life-cycle filter.
		/// </summary>
		private static readonly IModifierQuery _deleteLegacyAssignmentsQuery = Delete<itemlcxuser>
			.Where.Column(itemlcxuser.Columns.STATENUM).Equals.Value.And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.EndQuery;

		/// <summary>
		/// As in the legacy delete, there is no life-cycle filter; every row matching the three
		/// keys is removed.
		/// </summary>
		private static readonly IModifierQuery _deleteUnityAssignmentsQuery = Delete<workitemlcxassignment>
			.Where.Column(workitemlcxassignment.Columns.STATENUM).Equals.Value.And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value.And
			.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value.EndQuery;

		#endregion Queries

		/// <summary>
		/// Set once in the constructor and read by each method.
		/// </summary>
		private readonly string _dataSourceName;
	}
}
