/*
 * Finds load-balancing assignment and privilege rows that point at invalid queues, users, user
 * groups or roles. Unless findOnly is set, it also deletes those rows. It covers both the legacy
 * table (itemlcxuser) and the unity table (workitemlcxassignment). FindOrRepair runs eight checks
 * in a fixed order. Each check queries through _dataAccess, records what it found with
 * _reportGenerator, deletes only when findOnly is false, and returns ItemIdAndName entries, which
 * are merged into one result set. Every check except DeleteUserPrivilegesForInvalidQueues is
 * limited to scopes.LifeCycleIds. Entries built from bare ids carry an empty name. The
 * cancellation token is not checked anywhere in this class.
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
	internal sealed class LoadBalanceItemsRepairer : RepairerBase
	{
		public LoadBalanceItemsRepairer(
			ICategory category,
			SystemIssuesRepairerSettings settings)
			: base(
				category,
				settings)
		{
		}

		#region RepairerBase

		/// <summary>
		/// In repair mode each check deletes before the next one queries, so later checks may see
		/// only the rows that earlier ones left in place; in find mode nothing is removed, and one
		/// row can be reported by more than one check.
		/// </summary>
		protected override HashSet<ItemIdAndName> FindOrRepair(
			Boolean findOnly,
			RepairScopes scopes,
			IProgress<RepairProgressInfo> progress,
			CancellationToken cancellation)
		{
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>( );

			// Progress is reported only twice: once for the legacy table before the first check
			// and once for the unity table before the remaining seven.
			ReportProgressForTable<Schema.itemlcxuser>(
				progress );

			HashSetUtils.AddRange(
				results,
				DeleteLbAssignmentsForInvalidLegacyQueues(
					findOnly,
					scopes ) );

			ReportProgressForTable<Schema.workitemlcxassignment>(
				progress );

			HashSetUtils.AddRange(
				results,
				DeleteLbAssignmentsForInvalidUnityQueues(
					findOnly,
					scopes ) );

			HashSetUtils.AddRange(
				results,
				DeleteLbAssignmentsWithNoAssignees(
					findOnly,
					scopes ) );

			HashSetUtils.AddRange(
				results,
				DeleteLbAssignmentsWithInvalidAssignees(
					findOnly,
					scopes ) );

			HashSetUtils.AddRange(
				results,
				DeleteLbUsersWithNoRightsToQueue(
					findOnly,
					scopes ) );

			HashSetUtils.AddRange(
				results,
				DeleteUserPrivilegesForInvalidQueues(
					findOnly ) );

			HashSetUtils.AddRange(
				results,
				DeleteQueuePrivilegesForInvalidUsers(
					findOnly,
					scopes ) );

			HashSetUtils.AddRange(
				results,
				DeleteQueuePrivilegesForInvalidUserGroups(
					findOnly,
					scopes ) );

			return results;
		}

		#endregion

		/// <summary>
		/// Finds legacy assignment rows whose queue is invalid within the scoped life cycles and
		/// returns each such queue as an unnamed ItemKind.Queue entry.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteLbAssignmentsForInvalidLegacyQueues(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;

			HashSet<Int64> invalidQueueIds =
				_dataAccess.GetInvalidQueuesInItemlcxuserTable(
					allScopedQueueIds );

			_reportGenerator.AddInvalidLbLegacyQueuesWithItemsAssigned(
				invalidQueueIds );

			if ( !findOnly )
			{
				// The same set that was reported is deleted, so the report and the repair always
				// cover identical queue ids.
				_dataAccess.DeleteInvalidQueuesFromItemlcxuser(
					invalidQueueIds );
			}

			return new HashSet<ItemIdAndName>(
				invalidQueueIds.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.Queue ) ) );
		}

		private HashSet<ItemIdAndName> DeleteLbAssignmentsForInvalidUnityQueues(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;

			HashSet<Int64> invalidQueueIds =
				_dataAccess.GetInvalidQueuesInWorkitemlcxassignmentTable(
					allScopedQueueIds );

			_reportGenerator.AddInvalidLbUnityQueuesWithItemsAssigned(
				invalidQueueIds );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidQueuesFromWorkitemlcxassignment(
					invalidQueueIds );
			}

			return new HashSet<ItemIdAndName>(
				invalidQueueIds.Select(
					o => new ItemIdAndName( o, String.Empty, ItemKind.Queue ) ) );
		}

		/// <summary>
		/// Handles queues with items that have zero assignees, first in the legacy table and then
		/// in the unity table. Unlike the id-only checks, it returns the data-access entries
		/// unchanged, names included.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteLbAssignmentsWithNoAssignees(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;
			HashSet<ItemIdAndName> invalidQueues = new HashSet<ItemIdAndName>( );

			IEnumerable<ItemIdAndName> invalidLegacyQueues =
				_dataAccess.GetLegacyLbQueuesHavingItemsWithZeroAssignees(
					allScopedQueueIds );

			// Distinct is used because a queue can appear in several entries; for example, ids 7,
			// 7, 9 delete queue 7 and queue 9 once each.
			IEnumerable<Int64> invalidLegacyIds = invalidLegacyQueues.Select( o => o.Id ).Distinct( );
			_reportGenerator.AddLegacyLbAssignmentsWithNoAssignee( invalidLegacyQueues );

			HashSetUtils.AddRange(
				invalidQueues,
				invalidLegacyQueues );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidQueuesFromItemlcxuser(
					invalidLegacyIds );
			}

			IEnumerable<ItemIdAndName> invalidUnityQueues =
				_dataAccess.GetUnityLbQueuesHavingItemsWithZeroAssignees(
					allScopedQueueIds );

			IEnumerable<Int64> invalidUnityIds = invalidUnityQueues.Select( o => o.Id ).Distinct( );

			_reportGenerator.AddUnityLbAssignmentsWithNoAssignee( invalidUnityQueues );

			HashSetUtils.AddRange(
				invalidQueues,
				invalidUnityQueues );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidQueuesFromWorkitemlcxassignment(
					invalidUnityIds );
			}

			return invalidQueues;
		}

		/// <summary>
		/// Deleted and deactivated users, deleted user groups and deleted roles are each looked up
		/// separately in the legacy and the unity tables; deactivation is checked only for users.
		/// </summary>
		private HashSet<ItemIdAndName> DeleteLbAssignmentsWithInvalidAssignees(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;
			HashSet<ItemIdAndName> results = new HashSet<ItemIdAndName>( );

			IEnumerable<Int64> invalidLegacyUsers =
				_dataAccess.GetDeletedUsersWithLegacyLbAssignments(
					allScopedQueueIds );

			IEnumerable<Int64> deactivatedLegacyUsers =
				_dataAccess.GetDeactivatedUsersWithLegacyLbAssignments(
					allScopedQueueIds );

			IEnumerable<Int64> invalidUnityUsers =
				_dataAccess.GetDeletedUsersWithUnityLbAssignments(
					allScopedQueueIds );

			IEnumerable<Int64> deactivatedUnityUsers =
				_dataAccess.GetDeactivatedUsersWithUnityLbAssignments(
					allScopedQueueIds );

			// The union exists only for the report and the returned set, and as a HashSet<Int64>
			// it removes a user id found by more than one query.
			HashSet<Int64> allInvalidUserIds = new HashSet<Int64>( );
			HashSetUtils.AddRange(
				allInvalidUserIds,
				invalidLegacyUsers );

			HashSetUtils.AddRange(
				allInvalidUserIds,
				deactivatedLegacyUsers );

			HashSetUtils.AddRange(
				allInvalidUserIds,
				invalidUnityUsers );

			HashSetUtils.AddRange(
				allInvalidUserIds,
				deactivatedUnityUsers );

			// Deletes use the per-table lists, so a user found only in the legacy table is removed
			// only from itemlcxuser and never from the unity table.
			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidUsersFromItemlcxuser(
					invalidLegacyUsers );

				_dataAccess.DeleteInvalidUsersFromWorkitemlcxassign(
					invalidUnityUsers );

				_dataAccess.DeleteInvalidUsersFromItemlcxuser(
					deactivatedLegacyUsers );

				_dataAccess.DeleteInvalidUsersFromWorkitemlcxassign(
					deactivatedUnityUsers );
			}

			// Reported after deletion, with the merged ids from all four user queries.
			_reportGenerator.AddInvalidLbUserIds( allInvalidUserIds );

			HashSetUtils.AddRange(
				results,
				allInvalidUserIds.Select( o => new ItemIdAndName( o, String.Empty, ItemKind.User ) ) );

			IEnumerable<Int64> invalidLegacyUserGroups =
				_dataAccess.GetDeletedUserGroupsWithLegacyLbAssignments(
					allScopedQueueIds );

			IEnumerable<Int64> invalidUnityUserGroups =
				_dataAccess.GetDeletedUserGroupsWithUnityLbAssignments(
					allScopedQueueIds );

			HashSet<Int64> allInvalidUsergroupIds = new HashSet<Int64>( );
			HashSetUtils.AddRange(
				allInvalidUsergroupIds,
				invalidLegacyUserGroups );

			HashSetUtils.AddRange(
				allInvalidUsergroupIds,
				invalidUnityUserGroups );

			// Same per-table split as for users: a user group found in one table is deleted only
			// from that table.
			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidUserGroupsFromItemlcxuser(
					invalidLegacyUserGroups );

				_dataAccess.DeleteInvalidUserGroupsFromWorkitemlcxassign(
					invalidUnityUserGroups );
			}

			_reportGenerator.AddInvalidLbUserGroupIds( allInvalidUsergroupIds );

			HashSetUtils.AddRange(
				results,
				allInvalidUsergroupIds.Select( o => new ItemIdAndName( o, String.Empty, ItemKind.UserGroup ) ) );

			IEnumerable<Int64> invalidLegacyRoles =
				_dataAccess.GetDeletedRolesWithLegacyLbAssignments(
					allScopedQueueIds );

			IEnumerable<Int64> invalidUnityRoles =
				_dataAccess.GetDeletedRolesWithUnityLbAssignments(
					allScopedQueueIds );

			HashSet<Int64> allInvalidRoleIds = new HashSet<Int64>( );
			HashSetUtils.AddRange(
				allInvalidRoleIds,
				invalidLegacyRoles );

			HashSetUtils.AddRange(
				allInvalidRoleIds,
				invalidUnityRoles );

			if ( !findOnly )
			{
				_dataAccess.DeleteInvalidRolesFromItemlcxuser(
					invalidLegacyRoles );

				_dataAccess.DeleteInvalidRolesFromWorkitemlcxassign(
					invalidUnityRoles );
			}

			_reportGenerator.AddInvalidLbRoleIds( allInvalidRoleIds );

			// Roles go into the same result set as users and user groups, kept apart by
			// ItemKind.Role.
			HashSetUtils.AddRange(
				results,
				allInvalidRoleIds.Select( o => new ItemIdAndName( o, String.Empty, ItemKind.Role ) ) );

			return results;
		}

		/// <summary>
		/// Each tuple pairs two items. Their ids are passed in that order to deletes keyed by user
		/// and state, and only the first item of each pair is returned.
		/// </summary>
		private IEnumerable<ItemIdAndName> DeleteLbUsersWithNoRightsToQueue(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;
			List<Tuple<ItemIdAndName, ItemIdAndName>> users = new List<Tuple<ItemIdAndName, ItemIdAndName>>( );

			List<Tuple<ItemIdAndName, ItemIdAndName>> invalidLegacyUsers =
				_dataAccess.GetLbUsersWithNoLegacyQueueRights(
					allScopedQueueIds );

			List<Tuple<ItemIdAndName, ItemIdAndName>> invalidUnityUsers =
				_dataAccess.GetLbUsersWithNoUnityQueueRights(
					allScopedQueueIds );

			// The legacy pairs go to the lcstatexuser delete and the unity pairs to the
			// lcstatexassignment delete.
			if ( !findOnly )
			{
				_dataAccess.DeleteFromLcstatexuserByUserAndState(
					invalidLegacyUsers.Select( o => Tuple.Create( o.Item1.Id, o.Item2.Id ) ) );

				_dataAccess.DeleteFromLcstatexassignmentByUserAndState(
					invalidUnityUsers.Select( o => Tuple.Create( o.Item1.Id, o.Item2.Id ) ) );
			}

			users.AddRange( invalidLegacyUsers );
			users.AddRange( invalidUnityUsers );
			_reportGenerator.AddLbUsersWithoutQueueRights( users );

			// Distinct uses ItemIdAndName equality, so a user that lacks rights in two queues is
			// meant to be returned once.
			return users.Select( t => t.Item1 ).Distinct( );
		}

		/// <summary>
		/// Takes no scopes: every invalid queue that still has privileges is reported, and deleted
		/// in repair mode, whatever life cycles were selected.
		/// </summary>
		private IEnumerable<ItemIdAndName> DeleteUserPrivilegesForInvalidQueues(
			Boolean findOnly )
		{
			IEnumerable<Int64> invalidQueues =
				_dataAccess.GetInvalidQueuesWithPrivileges( );

			List<Int64> invalidQueueIds = new List<Int64>( );
			// The ids are copied into a list so that the report, the delete and the returned
			// entries all use one enumeration of the data-access result.
			invalidQueueIds.AddRange( invalidQueues );
			_reportGenerator.AddIdsOfInvalidQueuesWithPrivileges( invalidQueueIds );

			if ( !findOnly )
			{
				_dataAccess.DeletePrivilegesForDeletedQueues(
					invalidQueueIds );
			}

			// The returned Select is deferred and is enumerated when FindOrRepair merges it into
			// the result set.
			return invalidQueueIds.Select( o => new ItemIdAndName( o, String.Empty, ItemKind.Queue ) );
		}

		private IEnumerable<ItemIdAndName> DeleteQueuePrivilegesForInvalidUsers(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;
			IEnumerable<Int64> invalidUserIds =
				_dataAccess.GetInvalidUsersWithQueuePrivileges(
					allScopedQueueIds );

			List<Int64> invalidUsers = new List<Int64>( );
			invalidUsers.AddRange( invalidUserIds );
			_reportGenerator.AddIdsOfInvalidUsersWithQueuePrivileges( invalidUsers );

			if ( !findOnly )
			{
				// Deletion is restricted to the scoped queues as well as to the listed users, so
				// privileges on queues outside the scope are kept.
				_dataAccess.DeleteQueuePrivilegesForDeletedUsersInScopes(
					invalidUsers,
					allScopedQueueIds );
			}

			return invalidUsers.Select( o => new ItemIdAndName( o, String.Empty, ItemKind.User ) );
		}

		private IEnumerable<ItemIdAndName> DeleteQueuePrivilegesForInvalidUserGroups(
			Boolean findOnly,
			RepairScopes scopes )
		{
			IEnumerable<Int64> allScopedQueueIds = scopes.LifeCycleIds;
			IEnumerable<Int64> invalidUserGroupIds =
				_dataAccess.GetInvalidUserGroupsWithQueuePrivileges(
					allScopedQueueIds );

			List<Int64> invalidUserGroups = new List<Int64>( );
			invalidUserGroups.AddRange( invalidUserGroupIds );
			_reportGenerator.AddIdsOfInvalidUserGroupsWithQueuePrivileges( invalidUserGroups );

			if ( !findOnly )
			{
				// Deletion is limited to the scoped queues, in the same way as the user privilege
				// check.
				_dataAccess.DeleteQueuePrivilegesForDeletedUserGroupsInScopes(
					invalidUserGroups,
					allScopedQueueIds );
			}

			return invalidUserGroups.Select( o => new ItemIdAndName( o, String.Empty, ItemKind.UserGroup ) );
		}
	}
}
