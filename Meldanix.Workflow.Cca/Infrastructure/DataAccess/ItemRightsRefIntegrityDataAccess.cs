using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess {
	/// <summary>
	/// A data access class in which there are methods used for reference integrity checks on the various tables that can refer to workflow's lifecycles, queues, users, user groups, roles, and/or tasks.
	/// </summary>
	[SuppressMessage("ReSharper", "PossiblyImpureMethodCallOnReadonlyVariable")]
	internal class ItemRightsRefIntegrityDataAccess : DataAccessBase, IItemRightsRefIntegrityDataAccess {
		#region Private Members
		
        // the datasourcename
        private readonly string _dataSourceName;

        // the lcstate queue type flags for load balanced member queues
        private static readonly long membersGroups = 4096L;
        /// <summary>
        /// These two bits of QUEUETYPE are tested separately. The legacy load-balancing check needs
        /// the user bit set and the group bit clear.
        /// </summary>
        private static readonly long membersUsers = 8192L;

        // the deactivated user flag on the useraccount table.
        private const long deactivateduserflag = 2L;
		
		#region Delete Propagation Queries
		
		// gets userglc records that have a usergroup ID not in the usergroup table
		private static IQuery _getIdsUserglcWithoutUsergroupQuery =
			Select
				.From<userglc>()
				.Where.Column(userglc.Columns.LCNUM).In.Values.And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(userglc.Columns.USERGROUPNUM));
		
		// deletes rows in userglc
		private static readonly IModifierQuery _deleteUserglcForUsergroupsAndLifecyclesQuery =
            Delete<userglc>
               .Where.Column(userglc.Columns.USERGROUPNUM).In.Values.And
                     .Column(userglc.Columns.LCNUM).In.Values;
		
		// gets userglcstate records that have a usergroup ID not in the usergroup table
		private static IQuery _getIdsUserglcstateWithoutUsergroupQuery =
			Select
				.From<userglcstate>()
				.InnerJoin<lcstate>()
				.On.Column(lcstate.Columns.STATENUM).Equals.Column(userglcstate.Columns.STATENUM)
				.Where.Column(lcstate.Columns.SCOPE).In.Values.And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(userglcstate.Columns.USERGROUPNUM));
		
		// deletes rows in userglcstate
		private static readonly IModifierQuery _deleteUserglcstateForUsergroupQuery =
            Delete<userglcstate>
               .Where.Column(userglcstate.Columns.STATENUM).In.Values.And
                     .Column(userglcstate.Columns.USERGROUPNUM).In.Values;
		
		// gets usergxtasklist records that have a usergroup ID not in the usergroup table for tasks that belong to a given lifecycle
		private static IQuery _getIdsUsergxtasklistWithoutUsergroupInLcQuery =
			Select
				.From<usergxtasklist>()
				.InnerJoin<tasklist>()
				.On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(usergxtasklist.Columns.TASKLISTNUM)
				.Where.Column(tasklist.Columns.SCOPE).In.Values.And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(usergxtasklist.Columns.USERGROUPNUM));
		
		// deletes rows in usergxtasklist
		private static readonly IModifierQuery _deleteUsergxtasklistForUsergroupsAndTasksQuery =
            Delete<usergxtasklist>
               .Where.Column(usergxtasklist.Columns.USERGROUPNUM).In.Values.And
                     .Column(usergxtasklist.Columns.TASKLISTNUM).In.Values;
		
		// gets the tasks that are within a lifecycle
		private static IQuery _getTaskIdsInLifecycleQuery =
			Select
				.Columns(tasklist.Columns.TASKLISTNUM)
				.From<tasklist>()
				.Where.Column(tasklist.Columns.SCOPE).In.Values;
		
		// gets usergxtasklist records that have a usergroup ID not in the usergroup table and don't belong to a lifecycle
		private static IQuery _getIdsUsergxtasklistWithoutUsergroupForSysTasksQuery =
			Select
				.From<usergxtasklist>()
				.Where.Column(usergxtasklist.Columns.TASKLISTNUM).In.Values.And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(usergxtasklist.Columns.USERGROUPNUM));
		
		// gets usergwfapitask records that have a usergroup ID not in the usergroup table that are relative to certain apitasks
		private static IQuery _getIdUsergwfapitaskWithoutUsergroupForApiTasksQuery =
			Select
				.From<usergwfapitask>()
				.Where.Column(usergwfapitask.Columns.APITASKNUM).In.Values.And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(usergwfapitask.Columns.USERGROUPNUM));
		
		// deletes rows in usergwfapitask
		private static readonly IModifierQuery _deleteUsergWfapitasksForUsergroupsAndTasksQuery =
			Delete<usergwfapitask>
					.Where.Column(usergwfapitask.Columns.USERGROUPNUM).In.Values.And
					.Column(usergwfapitask.Columns.APITASKNUM).In.Values;
		
		// gets the ids of invalid userglc rows
		private static IQuery _getIdsUserglcWithoutLifecycleQuery =
			Select
				.From<userglc>()
				.Where
				.NotExists(Select
				               .From<lifecycle>()
				               .Where.Column(lifecycle.Columns.LCNUM).Equals.Column(userglc.Columns.LCNUM));
		
		// deletes invalid userglc rows
		private static readonly IModifierQuery _deleteUserglcByLifecyclesQuery =
            Delete<userglc>
               .Where.Column(userglc.Columns.LCNUM).In.Values;
		
		// gets the ids of invalid userglcstate rows
		private static IQuery _getIdsUserglcstateWithoutQueueQuery =
			Select
				.From<userglcstate>()
				.Where
				.NotExists(Select
				               .From<lcstate>()
				               .Where.Column(lcstate.Columns.STATENUM).Equals.Column(userglcstate.Columns.STATENUM));
		
		// deletes invalid userglcstate records
		private static readonly IModifierQuery _deleteUserlcstateByLcAndQueueQuery =
			Delete<userglcstate>
				.Where.Column(userglcstate.Columns.STATENUM).In.Values;
		
		// gets the ids of invalid usergxtasklist rows
		private static IQuery _getUsergxtasklistsWithoutTaskQuery =
			Select
				.From<usergxtasklist>()
				.Where
				.NotExists(Select
				               .From<tasklist>()
				               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(usergxtasklist.Columns.TASKLISTNUM));
		
		// deletes usergxtasklist records for which the tasks are invalid
		private static readonly IModifierQuery _deleteUsergxtasklistByTaskQuery =
            Delete<usergxtasklist>
               .Where.Column(usergxtasklist.Columns.TASKLISTNUM).In.Values;
		
		// gets the ids of invalid usergwfapitask rows
		private static IQuery _getUsergwfapitasklistsWithoutTaskQuery =
			Select
				.From<usergwfapitask>()
				.Where
				.NotExists(Select
				               .From<wfapitask>()
				               .Where.Column(wfapitask.Columns.APITASKNUM).Equals.Column(usergwfapitask.Columns.APITASKNUM));
		
		// deletes usergwfapitask records for which the tasks are invalid
		private static readonly IModifierQuery _deleteUsergwfapitaskByTaskQuery =
            Delete<usergwfapitask>
               .Where.Column(usergwfapitask.Columns.APITASKNUM).In.Values;
		
		// gets the ids of invalid itemlcxuser rows
		private static IQuery _getIdsItemlcxuserWithoutQueueQuery =
			Select
				.From<itemlcxuser>()
				.Where.Column(itemlcxuser.Columns.LCNUM).In.Values.And
				.NotExists(Select
				               .From<lcstate>()
				               .Where.Column(lcstate.Columns.STATENUM).Equals.Column(itemlcxuser.Columns.STATENUM));
		
		// deletes invalid itemlcxuser records
		private static readonly IModifierQuery _deleteItemlcxuserForQueuesQuery =
            Delete<itemlcxuser>
               .Where.Column(itemlcxuser.Columns.STATENUM).In.Values;
		
		// gets the ids of invalid workitemlcxassignment rows
		private static IQuery _getIdsWorkitemlcxassignmentWithoutQueueQuery =
			Select
				.From<workitemlcxassignment>()
				.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values.And
			.NotExists(Select
				               .From<lcstate>()
				               .Where.Column(lcstate.Columns.STATENUM).Equals.Column(workitemlcxassignment.Columns.STATENUM));
		
		// deletes invalid workitemlcxassignment records
		private static readonly IModifierQuery _deleteWorkitemlcxassignmentForQueuesQuery =
			Delete<workitemlcxassignment>
				.Where.Column(workitemlcxassignment.Columns.STATENUM).In.Values;
		
		#endregion
		
		#region Alert queries

		#region Alert 5
		
		//gets itemlcxuser rows in lifecycles that have user, user group and role numbers that have a value of 0
		private static IQuery _getIdsItemlcxuserAssgnToZeroQuery =
			Select
				.From<lcstate>()
				.InnerJoin<itemlcxuser>()
				.On.Column(lcstate.Columns.STATENUM).Equals.Column(itemlcxuser.Columns.STATENUM)
				.Where.Column(lcstate.Columns.SCOPE).In.Values.And
				.Column(itemlcxuser.Columns.USERNUM).Equals.ConstantValue(0).And
				.Column(itemlcxuser.Columns.USERGROUPNUM).Equals.ConstantValue(0).And
				.Column(itemlcxuser.Columns.ROLENUM).Equals.ConstantValue(0);
		
		// gets workitemlcxassignment rows in lifecycles that have assignment numbers that have a value of 0
		private static IQuery _getIdsWorkitemlcxassignmentAssgnToZeroQuery =
			Select
				.Columns(workitemlcxassignment.Columns.All, lcstate.Columns.All)
				.From<workitemlcxassignment>()
				.InnerJoin<lcstate>()
				.On.Column(lcstate.Columns.STATENUM).Equals.Column(workitemlcxassignment.Columns.STATENUM)
				.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values.And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).Equals.ConstantValue(0);
		
		#endregion
		
		#region Alert 6
		
		// gets itemlcxuser rows that have a usernum not in the useraccount table and don't have a value of 0
		private static IQuery _getIdItemlcxuserWithoutUserQuery =
			Select
				.From<itemlcxuser>()
				.Where.Column(itemlcxuser.Columns.LCNUM).In.Values.And
				.Column(itemlcxuser.Columns.USERNUM).NotEquals.ConstantValue(0).And
				.NotExists(Select
				               .From<useraccount>()
				               .Where.Column(useraccount.Columns.USERNUM).Equals.Column(itemlcxuser.Columns.USERNUM));
		
		// gets itemlcxuser rows that have a usernum that is deactivated in the useraccount table
		private static IQuery _getIdsItemlcxuserWithDeactivatedUserQuery =
			Select
				.From<itemlcxuser>()
				.InnerJoin<useraccount>()
				.On.Column(useraccount.Columns.USERNUM).Equals.Column(itemlcxuser.Columns.USERNUM)
				.Where.Column(itemlcxuser.Columns.LCNUM).In.Values.And
				.Column(itemlcxuser.Columns.USERNUM).NotEquals.ConstantValue(0).And
				.Column(useraccount.Columns.LICENSEFLAG).HasFlagSet.ConstantValue(deactivateduserflag);
		
		// gets workitemlcxassignment rows that have a assignmentnum (for an assignee type of user) not in the useraccount table and don't have a value of 0
		private static IQuery _getIdWorkitemlcxassignmentWithoutUserQuery =
			Select
				.From<workitemlcxassignment>()
				.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values.And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).NotEquals.ConstantValue(0).And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(1).And
				.NotExists(Select
				               .From<useraccount>()
				               .Where.Column(useraccount.Columns.USERNUM).Equals.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM));
		
		// gets workitemlcxassignment rows that have a assignmentnum (for an assignee type of user) that is deactivated in the useraccount table
		private static IQuery _getIdsWorkitemlcxassignmentWithDeactivatedUserQuery =
			Select
				.From<workitemlcxassignment>()
				.InnerJoin<useraccount>()
				.On.Column(useraccount.Columns.USERNUM).Equals.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM)
				.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values.And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).NotEquals.ConstantValue(0).And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(1).And
				.Column(useraccount.Columns.LICENSEFLAG).HasFlagSet.ConstantValue(deactivateduserflag);
		
		// deletes invalid itemlcxuser records
		private static readonly IModifierQuery _deleteItemlcxusersForUserQuery =
            Delete<itemlcxuser>
               .Where.Column(itemlcxuser.Columns.USERNUM).In.Values;
		
		// deletes invalid workitemlcxassignment records
		private static readonly IModifierQuery _deleteWorkitemlcxassignmentsForUserQuery =
            Delete<workitemlcxassignment>
               .Where.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).In.Values.And
                     .Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(1);
		
		#endregion
		
		#region Alert 7
		
		// gets itemlcxuser rows that have a usergroupnum not in the usergroup table and don't have a value of 0
		private static IQuery _getIdItemlcxuserWithoutUsergroupQuery =
			Select
				.From<itemlcxuser>()
				.Where.Column(itemlcxuser.Columns.LCNUM).In.Values.And
				.Column(itemlcxuser.Columns.USERGROUPNUM).NotEquals.ConstantValue(0).And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(itemlcxuser.Columns.USERGROUPNUM));
		
		// gets workitemlcxassignment rows that have a assignmentnum (for an assignee type of user group) not in the usergroup table and don't have a value of 0
		private static IQuery _getIdWorkitemlcxassignmentWithoutUsergroupQuery =
			Select
				.From<workitemlcxassignment>()
				.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values.And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).NotEquals.ConstantValue(0).And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(2).And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM));
		
		// deletes invalid itemlcxuser records
		private static readonly IModifierQuery _deleteItemlcxusersForUsergroupQuery =
            Delete<itemlcxuser>
               .Where.Column(itemlcxuser.Columns.USERGROUPNUM).In.Values;
		
		// deletes invalid workitemlcxassignment records
		private static readonly IModifierQuery _deleteWorkitemlcxassignmentsForUsergroupQuery =
            Delete<workitemlcxassignment>
               .Where.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).In.Values.And
                     .Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(2);

		#endregion

		#region Alert 10
		
		// gets itemlcxuser rows that have a rolenum not in the rolestable table and don't have a value of 0
		private static IQuery _getIdItemlcxuserWithoutRoleQuery =
			Select
				.From<itemlcxuser>()
				.Where.Column(itemlcxuser.Columns.LCNUM).In.Values.And
				.Column(itemlcxuser.Columns.ROLENUM).NotEquals.ConstantValue(0).And
				.NotExists(Select.From<rolestable>().Where.Column(rolestable.Columns.ROLENUM).Equals.Column(itemlcxuser.Columns.ROLENUM));
		
		// gets workitemlcxassignment rows that have a assignmentnum (for an assignee type of role) not in the rolestable table and don't have a value of 0
		private static IQuery _getIdWorkitemlcxassignmentWithoutRoleQuery =
			Select
				.From<workitemlcxassignment>()
				.Where.Column(workitemlcxassignment.Columns.LCNUM).In.Values.And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).NotEquals.ConstantValue(0).And
				.Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(3).And
				.NotExists(Select
				               .From<rolestable>()
				               .Where.Column(rolestable.Columns.ROLENUM).Equals.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM));
		
		// deletes invalid itemlcxuser records
		private static readonly IModifierQuery _deleteItemlcxusersForRoleQuery =
            Delete<itemlcxuser>
               .Where.Column(itemlcxuser.Columns.ROLENUM).In.Values;
		
		// deletes invalid workitemlcxassignment records
		private static readonly IModifierQuery _deleteWorkitemlcxassignmentsForRoleQuery =
            Delete<workitemlcxassignment>
               .Where.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).In.Values.And
                     .Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(3);

		#endregion

		#endregion

		#region Stale LB member queues queries
		
		// gets users assigned to load balanced member queues (lcstatexuser) whose user groups have no rights to those queues
		private static IQuery _getLBUsersWithoutLegacyQueueRightsQuery =
			Select
				.Columns(useraccount.Columns.All, lcstate.Columns.All)
				.From<useraccount>()
				.InnerJoin<lcstatexuser>()
				.On.Column(lcstatexuser.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.InnerJoin<lcstate>()
				.On.Column(lcstatexuser.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
				.Where.Column(lcstate.Columns.SCOPE).In.Values.And
				.Column(lcstate.Columns.QUEUETYPE).HasFlagSet.ConstantValue(membersUsers).And
				.Column(lcstate.Columns.QUEUETYPE).FlagNotSet.ConstantValue(membersGroups).And
				.NotExists(Select
				               .From<userglcstate>()
				               .InnerJoin<userxusergroup>()
				               .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(userglcstate.Columns.USERGROUPNUM)
				               .Where.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM).And
				               .Column(userglcstate.Columns.STATENUM).Equals.Column(lcstatexuser.Columns.STATENUM));
		
		// gets users assigned to load balanced queues (lcstatexassignment) whose user groups have no rights to those queues
		private static IQuery _getLBUsersWithoutUnityQueueRightsQuery =
			Select
				.Columns(useraccount.Columns.All, lcstate.Columns.All)
				.From<useraccount>()
				.InnerJoin<lcstatexassignment>()
				.On.Column(lcstatexassignment.Columns.ASSIGNMENTNUM).Equals.Column(useraccount.Columns.USERNUM)
				.InnerJoin<lcstate>()
				.On.Column(lcstatexassignment.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
				.Where.Column(lcstate.Columns.SCOPE).In.Values.And
				.Column(lcstatexassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(1).And
				.NotExists(Select
				               .From<userglcstate>()
				               .InnerJoin<userxusergroup>()
				               .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(userglcstate.Columns.USERGROUPNUM)
				               .Where.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM).And
				               .Column(userglcstate.Columns.STATENUM).Equals.Column(lcstatexassignment.Columns.STATENUM));
		
		// deletes rows in LCStatexUser
		private static readonly IModifierQuery _deleteLcstatexuserForUserAndStateQuery =
			Delete<lcstatexuser>
				.Where
				.Column(lcstatexuser.Columns.USERNUM).Equals.Value
				.And
				.Column(lcstatexuser.Columns.STATENUM).Equals.Value;
		
		// deletes rows in LCStatexAssignment
		private static readonly IModifierQuery _deleteLcstatexassignmentForUserAndStateQuery =
			Delete<lcstatexassignment>
				.Where
				.Column(lcstatexassignment.Columns.ASSIGNMENTNUM).Equals.Value
				.And
				.Column(lcstatexassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(1)
				.And
				.Column(lcstatexassignment.Columns.STATENUM).Equals.Value;
		
		#endregion
		
		#region Privilege Queries
		
		// gets LCStateUserPrivs rows that have a statenum not in the lcstate table
		private static IQuery _getLcstateUserPrivsWithoutQueueQuery =
			Select
				.From<lcstateuserprivs>()
				.Where
				.NotExists(Select
				               .From<lcstate>()
				               .Where.Column(lcstate.Columns.STATENUM).Equals.Column(lcstateuserprivs.Columns.STATENUM));
		
		// gets LCStateUGroupPrivs rows that have a statenum not in the lcstate table
		private static IQuery _getLcstateUGroupPrivsWithoutQueueQuery =
			Select
				.From<lcstateusergprivs>()
				.Where
				.NotExists(Select
				               .From<lcstate>()
				               .Where.Column(lcstate.Columns.STATENUM).Equals.Column(lcstateusergprivs.Columns.STATENUM));
		
		// gets LCStateUserPrivs rows that have a usernum not in the user account table
		private static IQuery _getLcstateprivsWithoutUserQuery =
			Select
				.From<lcstateuserprivs>()
				.InnerJoin<lcstate>()
				.On.Column(lcstate.Columns.STATENUM).Equals.Column(lcstateuserprivs.Columns.STATENUM)
				.Where.Column(lcstate.Columns.SCOPE).In.Values.And
				.NotExists(Select.From<useraccount>().Where.Column(useraccount.Columns.USERNUM).Equals.Column(lcstateuserprivs.Columns.USERNUM));
		
		// gets LCStateUGroupPrivs rows that have a usergroupnum not in the usergroup table
		private static IQuery _getLcstateUGroupPivsWithoutUserQuery =
			Select
				.From<lcstateusergprivs>()
				.InnerJoin<lcstate>()
				.On.Column(lcstate.Columns.STATENUM).Equals.Column(lcstateusergprivs.Columns.STATENUM)
				.Where.Column(lcstate.Columns.SCOPE).In.Values.And
				.NotExists(Select
				               .From<usergroup>()
				               .Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(lcstateusergprivs.Columns.USERGROUPNUM));
		
		// deletes LCStateUserPrivs for queue
		private static readonly IModifierQuery _deleteLcstateprivsForQueuesQuery =
            Delete<lcstateuserprivs>
               .Where.Column(lcstateuserprivs.Columns.STATENUM).In.Values;
		
		// deletes LCStateUGroupPrivs for queue
		private static readonly IModifierQuery _deleteLcstateUGroupPrivsForQueuesQuery =
            Delete<lcstateusergprivs>
               .Where.Column(lcstateusergprivs.Columns.STATENUM).In.Values;
		
		// deletes LCStateUserPrivs for deleted user
		private static readonly IModifierQuery _deleteLcstateprivsForUserInScopeQuery =
            Delete<lcstateuserprivs>
               .Where.Column(lcstateuserprivs.Columns.STATENUM).In.Values.And
                     .Column(lcstateuserprivs.Columns.USERNUM).In.Values;
		
		// gets the queues within the given lifecycles
		private static readonly IQuery _getQueuesInScopesQuery =
			Select
				.From<lcstate>()
				.Where.Column(lcstate.Columns.SCOPE).In.Values;
		
		// deletes LCStateUGroupPrivs for deleted user group
		private static readonly IModifierQuery _deleteLcstateUGroupPrivsForUserInScopeQuery =
            Delete<lcstateusergprivs>
               .Where.Column(lcstateusergprivs.Columns.STATENUM).In.Values.And
                     .Column(lcstateusergprivs.Columns.USERGROUPNUM).In.Values;
		
		#endregion
		#endregion

		#region Constructors
		
		// Constructor
		public ItemRightsRefIntegrityDataAccess(string dataSourceName) {
			// Every call opens its own DatabaseContext from this name. No context is kept between
			// calls.
			_dataSourceName = dataSourceName;
		}
		
		#endregion

		#region IItemRightsRefIntegrityDataAccess Members
		
		#region Deletion propagation
		
		/// <inheritdoc/>
		public HashSet<long> GetInvalidUsergroupIdsInUserglcTable(IEnumerable<long> inLifeCycleIds) {
			// The context is created even when the input is empty. In that case no chunk runs and
			// an empty set is returned.
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			// Chunks of 1000 keep each IN list at 1000 values or fewer. 2001 lifecycles give three
			// queries.
			inLifeCycleIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCyclesInClause = new InClauseList(chunk);

						// Only usergroups missing from the usergroup table are collected, and only
						// for the given lifecycles. Duplicates across chunks collapse in the set.
						idsToReturn.AddRange(dbContext.Execute(_getIdsUserglcWithoutUsergroupQuery, lifeCyclesInClause)
							.Select(o => o.GetDataObject<userglc>().usergroupnum));
					});
			
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public void DeleteUserglcRow_ForUsergroups(IEnumerable<long> lifeCycleIds, IEnumerable<long> userGroupIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var chunk in lifeCycleIds.Chunk(1000)) {
				var lifeCyclesInClause = new InClauseList(chunk);

				foreach (var chunk1 in userGroupIds.Chunk(1000)) {
					var usergroupsInClause = new InClauseList(chunk1);

					// Each lifecycle chunk is paired with each user-group chunk. A row is removed
					// only when both its lifecycle and its group appear in the current pair of
					// chunks. Because every pairing is run, every combination of the two inputs is
					// covered.
					dbContext.Execute( _deleteUserglcForUsergroupsAndLifecyclesQuery, usergroupsInClause, lifeCyclesInClause);
				}
			}
		}
		
		/// <inheritdoc/>
		public HashSet<long> GetInvalidUsergroupIdsInUserglcstateTable(IEnumerable<long> inLifeCycleIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			inLifeCycleIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCyclesInClause = new InClauseList(chunk);

						// userglcstate is reached through lcstate, so the lifecycle filter is
						// applied to the queue's SCOPE.
						idsToReturn.AddRange(dbContext.Execute(_getIdsUserglcstateWithoutUsergroupQuery, lifeCyclesInClause)
							.Select(o => o.GetDataObject<userglcstate>().usergroupnum));
					});
			
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public void DeleteUserglcstateRow_ForUsergroups(IEnumerable<long> lifeCycleIds, IEnumerable<long> userGroupIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var chunk in lifeCycleIds.Chunk(1000)) {
				var lifeCyclesInClause = new InClauseList(chunk);
				
				// Need to query for lifecycles in scope because userglcstate has only statenum, and no scope/lc
				var queuesInScope = new List<long>();
				queuesInScope.AddRange(dbContext.Execute(_getQueuesInScopesQuery, lifeCyclesInClause)
					.Select(o => o.GetDataObject<lcstate>().statenum));
                // userglcstate is keyed by statenum alone, so the lifecycle ids are first turned
                // into their queues. A lifecycle chunk with no queues is skipped, so no delete
                // runs with an empty queue list.
                if (queuesInScope.HasItems()) {
                    foreach (var chunk1 in queuesInScope.Chunk(1000)) {
                        var queuesInScopeInClause = new InClauseList(chunk1);

                        foreach (var chunk2 in userGroupIds.Chunk(1000)) {
                            var usergroupsInClause = new InClauseList(chunk2);

                            // Every queue chunk is paired with every user-group chunk. With 1500
                            // queues and 2500 groups this runs 2 × 3 = 6 deletes, and no IN list
                            // goes over 1000 values.
                            dbContext.Execute(_deleteUserglcstateForUsergroupQuery, queuesInScopeInClause, usergroupsInClause);
                        }
                    }
                }
			}
		}
		
		/// <inheritdoc/>
		public HashSet<long> GetInvalidUsergroupIdsInUsergxtasklistTable_LC(IEnumerable<long> inLifeCycleIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			inLifeCycleIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCyclesInClause = new InClauseList(chunk);

						// Tasks are matched on tasklist SCOPE, so system tasks outside a lifecycle
						// are not included.
						idsToReturn.AddRange(dbContext.Execute(_getIdsUsergxtasklistWithoutUsergroupInLcQuery, lifeCyclesInClause)
							.Select(o => o.GetDataObject<usergxtasklist>().usergroupnum));
					});
			
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public void DeleteUsergxtasklistRowsInLC_ForUsergroups(IEnumerable<long> inLifeCycleIds, IEnumerable<long> inUserGroupIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToDelete = new HashSet<long>();
			
			inLifeCycleIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCyclesInClause = new InClauseList(chunk);
						// tasklist rows are matched on SCOPE against the lifecycle ids, which
						// gives the task numbers whose user-group rows are deleted below.
						idsToDelete.AddRange(dbContext.Execute(_getTaskIdsInLifecycleQuery, lifeCyclesInClause)
							.Select(o => o.GetDataObject<tasklist>().tasklistnum));

						// When the lifecycles own no tasks, no delete is issued for this lifecycle
						// chunk.
						if (idsToDelete.HasItems()) {
							foreach (var chunk1 in idsToDelete.Chunk(1000)) {
								var tasksInClause = new InClauseList(chunk1);

								foreach (var chunk2 in inUserGroupIds.Chunk(1000)) {
									var usergroupsInClause = new InClauseList(chunk2);

									// The delete needs both a task match and a user-group match,
									// so a valid group's rows on the same tasks are kept.
									dbContext.Execute(_deleteUsergxtasklistForUsergroupsAndTasksQuery, usergroupsInClause, tasksInClause);
								}
							}
						}
					});
		}
		
		/// <inheritdoc/>
		public HashSet<long> GetInvalidUsergroupIdsInUsergxtasklistTable_SysTasks(IEnumerable<long> inSysTaskIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			inSysTaskIds.Chunk(1000)
				.ForEach(
					chunk => {
						var taskInClause = new InClauseList(chunk);

						// The input ids here are task numbers themselves, not lifecycles.
						idsToReturn.AddRange(dbContext.Execute(_getIdsUsergxtasklistWithoutUsergroupForSysTasksQuery, taskInClause)
							.Select(o => o.GetDataObject<usergxtasklist>().usergroupnum));
					});
			
			return idsToReturn;
		}
			
		/// <inheritdoc/>
		public void DeleteUsergxtasklistRowsInSysTasks_ForUsergroups(IEnumerable<long> systemTaskIds, IEnumerable<long> userGroupIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var chunk in systemTaskIds.Chunk(1000)) {
				var tasksInClause = new InClauseList(chunk);

				foreach (var chunk1 in userGroupIds.Chunk(1000)) {
					var usergroupsInClause = new InClauseList(chunk1);

					// The same two-key delete as the lifecycle variant, but the task ids are
					// supplied directly.
					dbContext.Execute(_deleteUsergxtasklistForUsergroupsAndTasksQuery, usergroupsInClause, tasksInClause);
				}
			}
		}
		
		/// <inheritdoc/>
		public HashSet<long> GetInvalidUsergroupIdsInUsergwfapitaskTable_ApiTasks(IEnumerable<long> apiTaskIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			apiTaskIds.Chunk(1000)
				.ForEach(
					chunk => {
						var apiTasksInClause = new InClauseList(chunk);

						// The result holds user groups with rights on the given api tasks that no
						// longer exist in usergroup.
						idsToReturn.AddRange(dbContext.Execute(_getIdUsergwfapitaskWithoutUsergroupForApiTasksQuery, apiTasksInClause)
							.Select(o => o.GetDataObject<usergwfapitask>().usergroupnum));
					});
			
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public void DeleteUsergwfapitaskRowsInApiTasks_ForUsergroups(IEnumerable<long> apiTaskIds, IEnumerable<long> userGroupIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var chunk in apiTaskIds.Chunk(1000)) {
				var apiTasksInClause = new InClauseList(chunk);

				foreach (var chunk1 in userGroupIds.Chunk(1000)) {
					var usergroupsInClause = new InClauseList(chunk1);

					// Chunks are paired the same way as for the other two-key deletes, so each IN
					// list holds at most 1000 ids.
					dbContext.Execute(_deleteUsergWfapitasksForUsergroupsAndTasksQuery, usergroupsInClause, apiTasksInClause);
				}
			}
		}
		
		#endregion
		
		#region Reference Integrity checks for deleting orphaned rows
		
		// userglc table has a 'soft' reference to lifecycles table
		// this method returns invalid ids where lcnums that are not valid lifecycleids
		// this method returns the ids of invalid rows
		/// <inheritdoc/>
		public HashSet<long> GetInvalidLifeCyclesInUserglcTable() {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			// There is no scope filter: the whole userglc table is scanned. The returned values
			// are lifecycle numbers, not row ids, and each appears once.
			idsToReturn.AddRange(dbContext.Execute(_getIdsUserglcWithoutLifecycleQuery)
				.Select(o => o.GetDataObject<userglc>().lcnum));
			
			return idsToReturn;
		}
		
		// Deletes invalid values from the userglc table
		/// <inheritdoc/>
		public void DeleteInvalidLifeCyclesFromUserglc(IEnumerable<long> invalidIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycles = new InClauseList(chunk);
						
						// Deleting by lifecycle number removes every userglc row for each missing
						// lifecycle.
						dbContext.Execute(_deleteUserglcByLifecyclesQuery, lifecycles);
					});
		}
		
		// userglcstate table has a 'soft' reference to lcstate table
		// this method returns invalid ids where statenums do not exist in the lcstate table
		// this method returns the ids of invalid rows
		/// <inheritdoc/>
		public HashSet<long> GetInvalidQueuesInUserglcstateTable() {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			// The whole table is scanned. The result is the set of statenums with no lcstate row.
			idsToReturn.AddRange(dbContext.Execute(_getIdsUserglcstateWithoutQueueQuery)
				.Select(o => o.GetDataObject<userglcstate>().statenum));
			
			return idsToReturn;
		}
		
		// Deletes invalid values from the userglcstate table
		/// <inheritdoc/>
		public void DeleteInvalidQueuesFromUserglcstate(IEnumerable<long> invalidQueueIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidQueueIds.Chunk(1000)
				.ForEach(
					chunk => {
						var queues = new InClauseList(chunk);
						
						// Deleting by statenum removes every userglcstate row for each missing
						// queue.
						dbContext.Execute(_deleteUserlcstateByLcAndQueueQuery, queues);
					});
		}
		
		// usergxtasklist table has a 'soft' reference to tasklist table
		// this method returns invalid ids where tasklistnums that are not valid tasklistids
		// this method returns the ids of invalid rows
		/// <inheritdoc/>
		public HashSet<long> GetInvalidTasksInUsergxtasklistTable() {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			// The whole table is scanned. The result holds task numbers that are no longer in
			// tasklist.
			idsToReturn.AddRange(dbContext.Execute(_getUsergxtasklistsWithoutTaskQuery)
				.Select(o => o.GetDataObject<usergxtasklist>().tasklistnum));
			
			return idsToReturn;
		}
		
		// Deletes invalid values from the usergxtasklist table
		/// <inheritdoc/>
		public void DeleteInvalidTasksFromUsergxtasklist(IEnumerable<long> invalidIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidIds.Chunk(1000)
				.ForEach(
					chunk => {
						var tasks = new InClauseList(chunk);
						
						// Every user-group row for each missing task is removed.
						dbContext.Execute(_deleteUsergxtasklistByTaskQuery, tasks);
					});
		}
		
		// usergwfapitask table has a 'soft' reference to wfapitask table
		// this method returns invalid ids where api tasknums that are not valid apitasknums
		// this method returns the ids of invalid rows
		/// <inheritdoc/>
		public HashSet<long> GetInvalidApiTasksInUsergwfapitaskTable() {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			// The whole table is scanned. The result holds api task numbers that are no longer in
			// wfapitask.
			idsToReturn.AddRange(dbContext.Execute(_getUsergwfapitasklistsWithoutTaskQuery)
				.Select(o => o.GetDataObject<usergwfapitask>().apitasknum));
			
			return idsToReturn;
		}
		
		// Deletes invalid values from the usergwfapitask table
		/// <inheritdoc/>
		public void DeleteInvalidApiTasksFromUsergwfapitask(IEnumerable<long> invalidIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidIds.Chunk(1000)
				.ForEach(
					chunk => {
						var tasks = new InClauseList(chunk);
						
						// Every user-group row for each missing api task is removed.
						dbContext.Execute(_deleteUsergwfapitaskByTaskQuery, tasks);
					});
		}
		
		// itemlcxuser table has a 'soft' reference to lcstate table
		// this method returns invalid ids where statenums do not exist in the lcstate table
		// this method returns the ids of invalid rows
		/// <inheritdoc/>
		public HashSet<long> GetInvalidQueuesInItemlcxuserTable(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Only rows in the given lifecycles are checked. The returned values are
						// the missing statenums.
						idsToReturn.AddRange(dbContext.Execute(_getIdsItemlcxuserWithoutQueueQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<itemlcxuser>().statenum));
					});

			return idsToReturn;
		}
		
		// Deletes invalid values from the itemlcxuser table
		/// <inheritdoc/>
		public void DeleteInvalidQueuesFromItemlcxuser(IEnumerable<long> invalidIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidIds.Chunk(1000)
				.ForEach(
					chunk => {
						var queues = new InClauseList(chunk);
						
						// The delete matches on statenum alone, so it is not limited to the
						// lifecycles that were validated.
						dbContext.Execute(_deleteItemlcxuserForQueuesQuery, queues);
					});
		}
		
		// workitemlcxassignment table has a 'soft' reference to lcstate table
		// this method returns invalid ids where statenums do not exist in the lcstate table
		// this method returns the ids of invalid rows
		/// <inheritdoc/>
		public HashSet<long> GetInvalidQueuesInWorkitemlcxassignmentTable(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Only rows in the given lifecycles are checked. The result holds
						// statenums that no longer exist.
						idsToReturn.AddRange(dbContext.Execute(_getIdsWorkitemlcxassignmentWithoutQueueQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<workitemlcxassignment>().statenum));
					});

			return idsToReturn;
		}
		
		// Deletes invalid values from the workitemlcxassignment table
		/// <inheritdoc/>
		public void DeleteInvalidQueuesFromWorkitemlcxassignment(IEnumerable<long> invalidIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidIds.Chunk(1000)
				.ForEach(
					chunk => {
						var queues = new InClauseList(chunk);
						
						// The delete matches on statenum alone, with no lifecycle filter.
						dbContext.Execute(_deleteWorkitemlcxassignmentForQueuesQuery, queues);
					});
		}
		
		#endregion

		#region Workitem Alert Checks
		
		/// <inheritdoc/>
		public IEnumerable<ItemIdAndName> GetLegacyLbQueuesHavingItemsWithZeroAssignees(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<ItemIdAndName>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// The query joins lcstate to itemlcxuser, so each reported queue is built
						// from lcstate. Queues with several zero rows collapse into one entry only
						// if ItemIdAndName compares by value.
						idsToReturn.AddRange(dbContext.Execute(_getIdsItemlcxuserAssgnToZeroQuery, lifecycleIdsInClause)
							.Select(o => {
								var lcState = o.GetDataObject<lcstate>();
								return new ItemIdAndName(lcState.statenum, lcState.statename, ItemKind.Queue);
							}));
					});

			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public IEnumerable<ItemIdAndName> GetUnityLbQueuesHavingItemsWithZeroAssignees(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<ItemIdAndName>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// The statenum comes from the assignment row and the queue name comes from
						// the joined lcstate row. Because of the inner join, only queues that
						// still exist are reported.
						idsToReturn.AddRange(dbContext.Execute(_getIdsWorkitemlcxassignmentAssgnToZeroQuery, lifecycleIdsInClause)
							.Select(o => {
								var workitem = o.GetDataObject<workitemlcxassignment>();
								var lcState = o.GetDataObject<lcstate>();
									// ItemKind.Queue marks the id as a statenum, not a lifecycle
									// or a user.
									return new ItemIdAndName(workitem.statenum, lcState.statename, ItemKind.Queue);
							}));
					});
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetDeletedUsersWithLegacyLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Rows with usernum 0 are left out here, because they are reported by the
						// zero-assignee check instead. Each missing user is returned once, however
						// many rows refer to it.
						idsToReturn.AddRange(dbContext.Execute(_getIdItemlcxuserWithoutUserQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<itemlcxuser>().usernum));
					});

			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetDeactivatedUsersWithLegacyLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// A user counts as deactivated when the deactivated bit is set in
						// LICENSEFLAG. Users who are missing entirely fall out of this inner join
						// and are reported by the deleted-user check.
						idsToReturn.AddRange(dbContext.Execute(_getIdsItemlcxuserWithDeactivatedUserQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<itemlcxuser>().usernum));
					});

			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetDeletedUsersWithUnityLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Only assignment type 1 rows are checked. The assignmentnum returned is
						// the user id.
						idsToReturn.AddRange(dbContext.Execute(_getIdWorkitemlcxassignmentWithoutUserQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<workitemlcxassignment>().assignmentnum));
					});

			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetDeactivatedUsersWithUnityLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Same rule as the legacy check, applied to type 1 assignments. The
						// returned numbers are user ids that still exist but are deactivated.
						idsToReturn.AddRange(dbContext.Execute(_getIdsWorkitemlcxassignmentWithDeactivatedUserQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<workitemlcxassignment>().assignmentnum));
					});

			return idsToReturn;
		}
		
		// Deletes invalid values from the itemlcxuser table
		/// <inheritdoc/>
		public void DeleteInvalidUsersFromItemlcxuser(IEnumerable<long> invalidIds) {
			// This deletes every itemlcxuser row with these user numbers, in any lifecycle, not
			// only the lifecycles that were validated.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteItemlcxusersForUserQuery, invalidIds);
		}
		
		// Deletes invalid values from the workitemlcxassignment table
		/// <inheritdoc/>
		public void DeleteInvalidUsersFromWorkitemlcxassign(IEnumerable<long> invalidIds) {
			// The delete is limited to assignment type 1, so a group or role with the same number
			// keeps its rows.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteWorkitemlcxassignmentsForUserQuery, invalidIds);
		}

		/// <inheritdoc/>
		public void DeleteInvalidUserGroupsFromItemlcxuser(IEnumerable<long> invalidIds) {
			// This deletes every itemlcxuser row with these group numbers, in any lifecycle.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteItemlcxusersForUsergroupQuery, invalidIds);
		}
		
		/// <inheritdoc/>
		public void DeleteInvalidUserGroupsFromWorkitemlcxassign(IEnumerable<long> invalidIds) {
			// The delete is limited to assignment type 2, so a user or role with the same number
			// is not affected.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteWorkitemlcxassignmentsForUsergroupQuery, invalidIds);
		}
		
		// Deletes invalid values from the itemlcxuser table
		/// <inheritdoc/>
		public void DeleteInvalidRolesFromItemlcxuser(IEnumerable<long> invalidIds) {
			// This deletes every itemlcxuser row with these role numbers, in any lifecycle.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteItemlcxusersForRoleQuery, invalidIds);
		}
		
		/// <summary>
		/// Shared by the single-key deletes. An empty or null-free input returns before a context
		/// is opened, so no delete ever runs with an empty IN list. Ids are sent 1000 per
		/// statement, so 2500 ids make three deletes of 1000, 1000 and 500. The chunks run one
		/// after another on the same context.
		/// </summary>
		private void ExecuteDeleteQueryOnRangeOfLongIDs(IModifierQuery query, IEnumerable<long> invalidIds) {
			if (!invalidIds.HasItems()) {
				return;
			}
			
			// This context is created only after the empty check has passed.
			var dbContext = new DatabaseContext(_dataSourceName);
			
			invalidIds.Chunk(1000)
				.ForEach(
					chunk => {
						var invalidIdsInClause = new InClauseList(chunk);

						dbContext.Execute(query, invalidIdsInClause);
					});
		}
		
		// Deletes invalid values from the workitemlcxassignment table
		/// <inheritdoc/>
		public void DeleteInvalidRolesFromWorkitemlcxassign(IEnumerable<long> invalidIds) {
			// The delete is limited to assignment type 3.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteWorkitemlcxassignmentsForRoleQuery, invalidIds);
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetDeletedUserGroupsWithLegacyLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Group number 0 is skipped, so only non-zero groups missing from
						// usergroup are returned.
						idsToReturn.AddRange(dbContext.Execute(_getIdItemlcxuserWithoutUsergroupQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<itemlcxuser>().usergroupnum));
					});

			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetDeletedUserGroupsWithUnityLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Only type 2 assignments are checked. The returned assignmentnum is a
						// user-group id.
						idsToReturn.AddRange(dbContext.Execute(_getIdWorkitemlcxassignmentWithoutUsergroupQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<workitemlcxassignment>().assignmentnum));
					});

			return idsToReturn;
		}

		/// <inheritdoc/>
		public IEnumerable<long> GetDeletedRolesWithLegacyLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Role number 0 is skipped, so only non-zero roles missing from rolestable
						// are returned.
						idsToReturn.AddRange(dbContext.Execute(_getIdItemlcxuserWithoutRoleQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<itemlcxuser>().rolenum));
					});

			return idsToReturn;
		}

		/// <inheritdoc/>
		public IEnumerable<long> GetDeletedRolesWithUnityLbAssignments(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifecycleIdsInClause = new InClauseList(chunk);

						// Only type 3 assignments are checked. The returned assignmentnum is a
						// role id.
						idsToReturn.AddRange(dbContext.Execute(_getIdWorkitemlcxassignmentWithoutRoleQuery, lifecycleIdsInClause)
							.Select(o => o.GetDataObject<workitemlcxassignment>().assignmentnum));
					});

			return idsToReturn;
		}

		#endregion

		#region Stale Legacy LB Queue Member Queues Support
		/// <inheritdoc/>
		public List<Tuple<ItemIdAndName, ItemIdAndName>> GetLbUsersWithNoLegacyQueueRights(IEnumerable<long> scopeLifeCycleIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new List<Tuple<ItemIdAndName, ItemIdAndName>>();
			
			// Results from each chunk are appended in order.
			scopeLifeCycleIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCyleInClause = new InClauseList(chunk);

						// Only queues whose QUEUETYPE has the user-member flag set and the
						// group-member flag clear are checked. A user is listed for each such
						// queue where none of the user's groups has a userglcstate row.
						idsToReturn.AddRange(dbContext.Execute(_getLBUsersWithoutLegacyQueueRightsQuery, lifeCyleInClause)
							.Select(o => {
								var userAccount = o.GetDataObject<useraccount>();
								var lcState = o.GetDataObject<lcstate>();
								ItemIdAndName user = new ItemIdAndName(userAccount.usernum, userAccount.username, ItemKind.User);
								ItemIdAndName queue = new ItemIdAndName(lcState.statenum, lcState.statename, ItemKind.Queue);

								// Item1 is the user and Item2 is the queue. The delete methods
								// take ids in this same order.
								return new Tuple<ItemIdAndName, ItemIdAndName>(user, queue);
							}));
					});
			
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public List<Tuple<ItemIdAndName, ItemIdAndName>> GetLbUsersWithNoUnityQueueRights(IEnumerable<long> scopeLifeCycleIds) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var idsToReturn = new List<Tuple<ItemIdAndName, ItemIdAndName>>();
			
			scopeLifeCycleIds.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCyleInClause = new InClauseList(chunk);

						// Only user-type assignments are joined to useraccount. The same user can
						// appear once for each queue, so a list is used rather than a set.
						idsToReturn.AddRange(dbContext.Execute(_getLBUsersWithoutUnityQueueRightsQuery, lifeCyleInClause)
							.Select(o => {
								var userAccount = o.GetDataObject<useraccount>();
								var lcState = o.GetDataObject<lcstate>();
								ItemIdAndName user = new ItemIdAndName(userAccount.usernum, userAccount.username, ItemKind.User);
								ItemIdAndName queue = new ItemIdAndName(lcState.statenum, lcState.statename, ItemKind.Queue);

								return new Tuple<ItemIdAndName, ItemIdAndName>(user, queue);
							}));
					});
			
			return idsToReturn;
		}
		
		/// <inheritdoc/>
		public void DeleteFromLcstatexuserByUserAndState(IEnumerable<Tuple<long, long>> usersXqueues) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var userXqueues in usersXqueues) {
				// Each pair is one statement: Item1 is matched to usernum and Item2 to statenum.
				// Rows are deleted one at a time and are not batched.
				dbContext.Execute(_deleteLcstatexuserForUserAndStateQuery, userXqueues.Item1, userXqueues.Item2);
			}
		}
		
		/// <inheritdoc/>
		public void DeleteFromLcstatexassignmentByUserAndState(IEnumerable<Tuple<long, long>> usersXqueues) {
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var userXqueues in usersXqueues) {
				// Item1 is matched to assignmentnum and Item2 to statenum. The query also fixes
				// the assignment type to user, so group and role rows with the same number are not
				// touched.
				dbContext.Execute(_deleteLcstatexassignmentForUserAndStateQuery, userXqueues.Item1, userXqueues.Item2);
			}
		}
		
		#endregion
		
		#region Delete extraneous privileges
		
		/// <inheritdoc/>
		public IEnumerable<long> GetInvalidQueuesWithPrivileges() {
			var dbContext = new DatabaseContext(_dataSourceName);
			var queuesToDelete = new HashSet<long>();
			
			// Orphaned queue ids from the user privilege table and the group privilege table are
			// merged into one set. A queue missing from lcstate in both tables is reported once.
			queuesToDelete.AddRange(dbContext.Execute(_getLcstateUserPrivsWithoutQueueQuery)
				.Select(o => o.GetDataObject<lcstateuserprivs>().statenum));
			queuesToDelete.AddRange(dbContext.Execute(_getLcstateUGroupPrivsWithoutQueueQuery)
				.Select(o => o.GetDataObject<lcstateusergprivs>().statenum));
			
			return queuesToDelete;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetInvalidUsersWithQueuePrivileges(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var invalidUsers = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCycleInClause = new InClauseList(chunk);

						// Scope is applied through the queue's lifecycle, because the privilege
						// row stores only statenum.
						invalidUsers.AddRange(dbContext.Execute(_getLcstateprivsWithoutUserQuery, lifeCycleInClause)
							.Select(o => o.GetDataObject<lcstateuserprivs>().usernum));
					});
			
			return invalidUsers;
		}
		
		/// <inheritdoc/>
		public IEnumerable<long> GetInvalidUserGroupsWithQueuePrivileges(IEnumerable<long> lifecycleIdsToValidate) {
			var dbContext = new DatabaseContext(_dataSourceName);
			var invalidUserGroups = new HashSet<long>();
			
			lifecycleIdsToValidate.Chunk(1000)
				.ForEach(
					chunk => {
						var lifeCycleInClause = new InClauseList(chunk);

						// The returned values are user-group numbers whose group no longer exists.
						invalidUserGroups.AddRange(dbContext.Execute(_getLcstateUGroupPivsWithoutUserQuery, lifeCycleInClause)
							.Select(o => o.GetDataObject<lcstateusergprivs>().usergroupnum));
					});
			
			return invalidUserGroups;
		}
		
		/// <inheritdoc/>
		public void DeletePrivilegesForDeletedQueues(IEnumerable<long> invalidIds) {
			// Both privilege tables are cleared for the same queue ids. Each call skips an empty
			// input by itself.
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteLcstateprivsForQueuesQuery, invalidIds);
			ExecuteDeleteQueryOnRangeOfLongIDs(_deleteLcstateUGroupPrivsForQueuesQuery, invalidIds);
		}
		
		/// <inheritdoc/>
		public void DeleteQueuePrivilegesForDeletedUsersInScopes(IEnumerable<long> invalidIds, IEnumerable<long> scopeLifeCycleIds) {
			// An empty set of invalid users means nothing is deleted and no queue lookup runs,
			// even when lifecycles are given.
			if (!invalidIds.HasItems()) {
				return;
			}
			
			var dbContext = new DatabaseContext(_dataSourceName);
			
			foreach (var chunk in scopeLifeCycleIds.Chunk(1000)) {
				var lifeCyleInClause = new InClauseList(chunk);
				
				// Need to query for queues in scope because lcstateuserprivs only has statenum, no scope/lc
				var queuesInScope = new List<long>();
				queuesInScope.AddRange(dbContext.Execute(_getQueuesInScopesQuery, lifeCyleInClause)
					.Select(o => o.GetDataObject<lcstate>().statenum));
                // A lifecycle chunk with no queues is skipped. The privilege delete filters on
                // statenum, so an empty queue list would leave it nothing to match.
                if (queuesInScope.HasItems()) {
                    // The queues found for this chunk of up to 1000 lifecycles and the invalid
                    // user ids are each split into chunks of 1000, and every pair is deleted.
                    foreach (var chunk1 in queuesInScope.Chunk(1000)) {
                        var queuesInScopeInClause = new InClauseList(chunk1);

                        foreach (var chunk2 in invalidIds.Chunk(1000)) {
                            var invalidIdsInClause = new InClauseList(chunk2);

                            // This removes only rows whose queue is in one of the scoped lifecycles and
                            // whose user is in the invalid set. Privileges the same user holds in other
                            // lifecycles stay.
                            dbContext.Execute(_deleteLcstateprivsForUserInScopeQuery, queuesInScopeInClause, invalidIdsInClause);
                        }
                    }
                }
			}
		}
		
		/// <inheritdoc/>
		public void DeleteQueuePrivilegesForDeletedUserGroupsInScopes(IEnumerable<long> invalidIds, IEnumerable<long> scopeLifeCycleIds) {
			// An empty set of invalid user groups returns before any queue lookup or delete runs.
			if (!invalidIds.HasItems()) {
				return;
			}
			
			var dbContext = new DatabaseContext(_dataSourceName);

            foreach (var chunk in scopeLifeCycleIds.Chunk(1000)) {
				var lifeCyleInClause = new InClauseList(chunk);
				
				// Need to query for queues in scope because lcstateusergprivs only has statenum, no scope/lc
				var queuesInScope = new List<long>();
				queuesInScope.AddRange(dbContext.Execute(_getQueuesInScopesQuery, lifeCyleInClause)
					.Select(o => o.GetDataObject<lcstate>().statenum));
                // Lifecycles that own no queues add nothing here, and this chunk issues no delete.
                if (queuesInScope.HasItems()) {
                    foreach (var chunk1 in queuesInScope.Chunk(1000)) {
                        var queueInScopeInClause = new InClauseList(chunk1);

                        foreach (var chunk2 in invalidIds.Chunk(1000)) {
                            var invalidIdsInClause = new InClauseList(chunk2);

                            // This removes a group privilege only where both the queue and the group
                            // match. The same group keeps its privileges on queues outside the given
                            // lifecycles.
                            dbContext.Execute(_deleteLcstateUGroupPrivsForUserInScopeQuery, queueInScopeInClause, invalidIdsInClause);
                        }
                    }
                }
			}
		}
		#endregion
		#endregion
	}
}
