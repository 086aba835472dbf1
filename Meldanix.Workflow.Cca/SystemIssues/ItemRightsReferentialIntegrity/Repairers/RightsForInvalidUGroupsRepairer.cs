/*
 * Finds user groups that are invalid but still hold rights on workflow items and, unless findOnly
 * is set, deletes those rows. It reads five tables: userglc and userglcstate, usergxtasklist once
 * for life cycles and once for system tasks, and usergwfapitask for api tasks. Each lookup is
 * scoped by the matching id list in RepairScopes. The group ids from all five lookups are merged
 * for the report and the returned entries, but each table's delete gets only the ids found in that
 * table.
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
	internal sealed class RightsForInvalidUGroupsRepairer : RepairerBase
	{
		public RightsForInvalidUGroupsRepairer(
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

			// Deleting invalid UG + WF item rights

			ReportProgressForTable<Schema.userglc>(
				progress );

			HashSetUtils.AddRange(
				results,
				DeleteInvalidUsergroupReferences(
					findOnly,
					scopes ) );

			// Cancellation is checked only once, after all lookups and any deletes, so a cancelled
			// token still lets the work finish and then discards the results by throwing.
			cancellation.ThrowIfCancellationRequested( );
			return results;
		}

		#endregion

		private HashSet<ItemIdAndName> DeleteInvalidUsergroupReferences(
			Boolean findOnly,
			RepairScopes scopes )
		{
			// The userglc, userglcstate and life-cycle usergxtasklist lookups use LifeCycleIds;
			// the other two use SystemTaskIds and ApiTaskIds.
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;

			HashSet<Int64> invalidUGsInUserglcTable =
				_dataAccess.GetInvalidUsergroupIdsInUserglcTable(
					allScopedQueueIds );

			HashSet<Int64> invalidUGsInUserglcstateTable =
				_dataAccess.GetInvalidUsergroupIdsInUserglcstateTable(
					allScopedQueueIds );

			HashSet<Int64> invalidUGsInUsergxtasklistTableWithLC =
				_dataAccess.GetInvalidUsergroupIdsInUsergxtasklistTable_LC(
					allScopedQueueIds );

			HashSet<Int64> invalidUGsInUsergxtasklistTableWithSysTasks =
				_dataAccess.GetInvalidUsergroupIdsInUsergxtasklistTable_SysTasks(
					scopes.SystemTaskIds );

			HashSet<Int64> invalidUGsInUsergwfapitaskTableWithApiTasks =
				_dataAccess.GetInvalidUsergroupIdsInUsergwfapitaskTable_ApiTasks(
					scopes.ApiTaskIds );

			// The union exists only for the report and the returned entries; a group id found in
			// several tables appears once.
			HashSet<Int64> allInvalidUsergroups = new HashSet<Int64>( );
			HashSetUtils.AddRange(
				allInvalidUsergroups,
				invalidUGsInUserglcTable );

			HashSetUtils.AddRange(
				allInvalidUsergroups,
				invalidUGsInUserglcstateTable );

			HashSetUtils.AddRange(
				allInvalidUsergroups,
				invalidUGsInUsergxtasklistTableWithLC );

			HashSetUtils.AddRange(
				allInvalidUsergroups,
				invalidUGsInUsergxtasklistTableWithSysTasks );

			HashSetUtils.AddRange(
				allInvalidUsergroups,
				invalidUGsInUsergwfapitaskTableWithApiTasks );

			_reportGenerator.AddDeletedUserGroupsWithRightsToWfItems(
				allInvalidUsergroups );

			// Each delete receives its own scope ids and only that table's group ids, so group 12
			// found only in userglc is removed from userglc and from no other table.
			if ( !findOnly )
			{
				_dataAccess.DeleteUserglcRow_ForUsergroups(
					allScopedQueueIds,
					invalidUGsInUserglcTable );

				_dataAccess.DeleteUserglcstateRow_ForUsergroups(
					allScopedQueueIds,
					invalidUGsInUserglcstateTable );

				_dataAccess.DeleteUsergxtasklistRowsInLC_ForUsergroups(
					allScopedQueueIds,
					invalidUGsInUsergxtasklistTableWithLC );

				_dataAccess.DeleteUsergxtasklistRowsInSysTasks_ForUsergroups(
					scopes.SystemTaskIds,
					invalidUGsInUsergxtasklistTableWithSysTasks );

				_dataAccess.DeleteUsergwfapitaskRowsInApiTasks_ForUsergroups(
					scopes.ApiTaskIds,
					invalidUGsInUsergwfapitaskTableWithApiTasks );
			}

			// All entries are tagged as ItemKind.UserGroup and carry an empty name, because only
			// ids are known here.
			return new HashSet<ItemIdAndName>(
				allInvalidUsergroups.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.UserGroup ) ) );
		}
	}
}
