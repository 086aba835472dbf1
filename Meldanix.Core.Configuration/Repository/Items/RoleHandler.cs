/*
 * Exports rolestable rows and role-user links from userxrole, and applies commands that change
 * role rows or role membership. ExecuteCommand resolves the role object's number through the
 * context allocator, then dispatches. AddUser, UpdateUser and DeleteUser insert, update or delete
 * the rolestable row. AddUserToRole and RemoveUserFromRole change membership through the workflow
 * data access and can also sync user load-balance members on the role's queues. Each membership
 * change is recorded as a modification of the role before data is written.
 */
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Handles serialization of Roles
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.All, RepositoryItemType.Role, typeof(rolestable), "rolenum", "rolename")]
	[RepositoryCommand(RepositoryCommandType.AddUserToRole)]
	[RepositoryCommand(RepositoryCommandType.RemoveUserFromRole)]
	[RepositoryCommand(RepositoryCommandType.AddUser)]
	[RepositoryCommand(RepositoryCommandType.DeleteUser)]
	[RepositoryCommand(RepositoryCommandType.UpdateUser)]
	class RoleHandler : RepositoryItemBase
	{
		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="attrib"></param>
		public RoleHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{ }

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList listItem = new RepositoryItemDataList(ItemType);

			WhereClause where = BuildInitialSerializeWhereClause(context);
			// The context's where clause selects which roles are exported, and each one is keyed
			// by rolenum.
			foreach (rolestable role in dataAccess.LoadAll2<rolestable>(where))
			{
				try
				{
					ServerRepositoryItemData item = new ServerRepositoryItemData(role.rolenum);
					item.AddDataObject(role);
					listItem.AddItem(item);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + role.rolenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return listItem;
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <param name="relationshipKey"></param>
		/// <returns></returns>
		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			if (relationshipKey == RelationshipKeys.Common.Role.User)
			{
				// rolenum is this handler's own key column and usernum the related column, so each
				// userxrole row becomes one role-to-user link.
				return CreateRelationshipList<userxrole>(relationshipKey, dataAccess,
					userxrole.Columns.ROLENUM,
					userxrole.Columns.USERNUM);
			}

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="commandItemType"></param>
		/// <param name="command"></param>
		/// <param name="context"></param>
		/// <param name="commandData"></param>
		/// <returns></returns>

		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			// Only add and update of the role row check name uniqueness. Delete and both
			// membership commands always pass.
			if (command == RepositoryCommandType.AddUser || command == RepositoryCommandType.UpdateUser)
			{
				if (IsUniqueNameViolation<rolestable>(context, commandData, out var validationError))
				{
					return validationError;
				}
			}

			return null;
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="commandItemType"></param>
		/// <param name="command"></param>
		/// <param name="context"></param>
		/// <param name="commandData"></param>
		/// <returns></returns>
		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
			RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();

			// The membership commands read their IDs from properties. The null check lets ID
			// allocation be skipped when no role object is sent.
			rolestable role = commandData.GetDataObject<rolestable>();
			if (role != null)
			{
				// The number is allocated before the switch, so the insert stores the number the
				// context hands back.
				role.rolenum = context.AllocateIDIfRequired(RepositoryItemType.Role, 0, role.rolenum);
			}

			switch (command)
			{
				case RepositoryCommandType.AddUser:
					dataAccess.Insert(role);
					break;
				case RepositoryCommandType.UpdateUser:
					dataAccess.Update(role);
					break;
				case RepositoryCommandType.DeleteUser:
					dataAccess.Delete(role);
					break;
				case RepositoryCommandType.AddUserToRole:
					AddUserToRole(context, commandData);
					break;
				case RepositoryCommandType.RemoveUserFromRole:
					RemoveUserFromRole(context, commandData);
					break;
			}

			// Every command path returns None.
			return ExecuteCommandResults.None;
		}

		/// <summary>
		/// Adds a user.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="commandData"></param>
		private void AddUserToRole(SaveContext context, RepositoryCommandData commandData)
		{
			var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
			// Both IDs go through the allocator, with 0 as the default when a property is absent.
			// The membership link and change record therefore use the numbers the context hands
			// back rather than the raw client values.
			var roleId = context.AllocateIDIfRequired(RepositoryItemType.Role, 0, commandData.GetProperty("RoleID", 0L));
			var userId = context.AllocateIDIfRequired(RepositoryItemType.User, 0, commandData.GetProperty("UserID", 0L));
			// UpdateLB defaults to false, so only membership changes unless the caller asks for
			// load-balance sync.
			var updateLBMembers = commandData.GetProperty("UpdateLB", false);

			RecordChange(RepositoryItemChanged.FromCommand<rolestable>(RepositoryItemType.Role, ChangeType.Modification, roleId, context));

			dataAccess.AddUserToRole(roleId, userId);
			
			if (updateLBMembers)
			{
				// Only user-type load-balanced queues tied to the role get the user added. A queue
				// where the user is already a member is skipped, so repeating the command adds no
				// duplicate member.
				foreach (var row in dataAccess.GetLBQueuesForRolexlbstate(roleId))
				{
					if (row.queuetype.GetQueueLoadBalanceMemberType() == LoadBalanceMemberType.User && 
						!dataAccess.UserIsQueueLBMember(row.statenum, userId))
					{
						// The persistent-member flag and member type are taken from the queue row,
						// not from the command.
						dataAccess.InsertLoadBalanceMemberForQueue(row.statenum, row.scope, userId, row.flags.IsFlagSet(QueueFlags.PersistentLBMember), row.queuetype.GetQueueLoadBalanceMemberType());
					}
				}
			}
		}

		/// <summary>
		/// Remove a user.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="commandData"></param>
		private void RemoveUserFromRole(SaveContext context, RepositoryCommandData commandData)
		{
			var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

			var roleId = context.AllocateIDIfRequired(RepositoryItemType.Role, 0, commandData.GetProperty("RoleID", 0L));
			var userId = context.AllocateIDIfRequired(RepositoryItemType.User, 0, commandData.GetProperty("UserID", 0L));
			var updateLBMembers = commandData.GetProperty("UpdateLB", false);

			RecordChange(RepositoryItemChanged.FromCommand<rolestable>(RepositoryItemType.Role, ChangeType.Modification, roleId, context));

			dataAccess.RemoveUserFromRole(roleId, userId);
			
			if (updateLBMembers)
			{
				// This is computed once, before the loop. For example, if the user also belongs to
				// another role linked to queue 7, then queue 7 is in this set and the user stays a
				// member there.
				var remainingAssignedQueues = dataAccess.QueuesThatUserIsAssignedToViaOtherRoles(roleId, userId);

				foreach (var row in dataAccess.GetLBQueuesForRolexlbstate(roleId))
				{
					// A member is removed only when all three hold: the queue is user-type, the
					// user is currently a member, and no other role still assigns the queue.
					if (row.queuetype.GetQueueLoadBalanceMemberType() == LoadBalanceMemberType.User &&
						dataAccess.UserIsQueueLBMember(row.statenum, userId) &&
						!remainingAssignedQueues.Contains(row.statenum))
					{
						dataAccess.RemoveLoadBalanceMemberFromQueue(row.statenum, row.queuetype.GetQueueLoadBalanceMemberType(), userId, row.flags.IsFlagSet(QueueFlags.PersistentLBMember));
					}
				}
			}
		}
	}
}
