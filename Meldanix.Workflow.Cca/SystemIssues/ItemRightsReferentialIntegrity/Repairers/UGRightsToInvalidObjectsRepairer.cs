/*
 * Finds group rights that point at missing life cycles, queues, task lists or api tasks and,
 * unless findOnly is set, deletes them. Four steps run in turn, and each reads invalid ids from
 * one rights table, passes them to the report generator, deletes them when repairing, and returns
 * them as items with empty names tagged by kind. FindOrRepair merges the four results into one
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Schema = FenteLor;

namespace Meldanix.Workflow.Cca.SystemIssues.ItemRightsReferentialIntegrity.Repairers
{
	/// <summary>
	/// Handles the opposite direction to the invalid-group repairer: group rights that point at
	/// deleted life cycles, queues, tasks or api tasks. No lookup here takes a scope, so the whole
	/// database is checked.
	/// </summary>
	internal sealed class UGRightsToInvalidObjectsRepairer : RepairerBase
	{
		public UGRightsToInvalidObjectsRepairer(
			ICategory category,
			SystemIssuesRepairerSettings settings )
			: base(
				category,
				settings )
		{
		}

		#region RepairerBase

		protected override HashSet<ItemIdAndName> FindOrRepair(
			Boolean findOnly,
			RepairScopes scopes,
			IProgress<RepairProgressInfo> progress,
			CancellationToken cancellation )
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>( );

			// This one progress message covers all four steps, so later steps run under it.
			ReportProgressForTable<Schema.userglc>(
				progress );

			HashSetUtils.AddRange(
				results,
				DeleteRightsToInvalidLifeCycles(
					findOnly ) );

			HashSetUtils.AddRange(
				results,
				DeleteRightsToInvalidQueues(
					findOnly ) );

			// Ids from the task list table are tagged as TaskList, not Task.
			HashSetUtils.AddRange(
				results,
				DeleteRightsToInvalidTasks(
					findOnly ) );

			HashSetUtils.AddRange(
				results,
				DeleteRightsToInvalidApiTasks(
					findOnly ) );

			// Checked only after every delete has run.
			cancellation.ThrowIfCancellationRequested( );
			return results;
		}

		#endregion

		private HashSet<ItemIdAndName> DeleteRightsToInvalidLifeCycles(
			Boolean findOnly )
		{
			// Each step reports the ids before any delete, so find-only and repair runs report the
			// same ids.
			HashSet<Int64> invalidIds =
				_dataAccess.GetInvalidLifeCyclesInUserglcTable( );

			_reportGenerator.AddDeletedLifeCyclesWithUserGroupsAssigned( invalidIds );

			// The delete uses the same set that was reported and returned, so the result lists
			// exactly what was removed.
			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidLifeCyclesFromUserglc(
					invalidIds );
			}

			// The name is empty because the lookup returns only ids.
			return new HashSet<ItemIdAndName>(
				invalidIds.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.LifeCycle ) ) );
		}

		private HashSet<ItemIdAndName> DeleteRightsToInvalidQueues(
			Boolean findOnly )
		{
			// Queue ids come from the group-state table rather than the life cycle table used by
			// the step above.
			HashSet<Int64> invalidIds =
				_dataAccess.GetInvalidQueuesInUserglcstateTable( );

			_reportGenerator.AddDeletedQueuesWithUserGroupsAssigned( invalidIds );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidQueuesFromUserglcstate(
					invalidIds );
			}

			return new HashSet<ItemIdAndName>(
				invalidIds.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.Queue ) ) );
		}

		private HashSet<ItemIdAndName> DeleteRightsToInvalidTasks(
			Boolean findOnly )
		{
			// Task ids are read from the group task-list table, which is why the result kind below
			// is TaskList.
			HashSet<Int64> invalidIds =
				_dataAccess.GetInvalidTasksInUsergxtasklistTable( );

			_reportGenerator.AddDeletedTasksWithUserGroupsAssigned( invalidIds );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidTasksFromUsergxtasklist(
					invalidIds );
			}

			return new HashSet<ItemIdAndName>(
				invalidIds.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.TaskList ) ) );
		}

		private HashSet<ItemIdAndName> DeleteRightsToInvalidApiTasks(
			Boolean findOnly )
		{
			// The api task step follows the same order: read, report, then delete unless
			// find-only.
			HashSet<Int64> invalidIds =
				_dataAccess.GetInvalidApiTasksInUsergwfapitaskTable( );

			_reportGenerator.AddDeletedApiTasksWithUserGroupsAssigned( invalidIds );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidApiTasksFromUsergwfapitask(
					invalidIds );
			}

			return new HashSet<ItemIdAndName>(
				invalidIds.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.ApiTask ) ) );
		}
	}
}
