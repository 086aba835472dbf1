using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.Role)]
    public class Role : RepositoryItem<rolestable>
    {
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public Role(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rolestable.Columns.ROLENUM, rolestable.Columns.ROLENAME, fnGetID, fnSetID, fnGetName, fnSetName) { }

        private static readonly Func<rolestable, long> fnGetID = o => o.rolenum;
        private static readonly Action<rolestable, long> fnSetID = (o, v) => o.rolenum = v;
        private static readonly Func<rolestable, string> fnGetName = o => o.rolename;
        private static readonly Action<rolestable, string> fnSetName = (o, v) => o.rolename = v;

        public Task<IEnumerable<User>> GetAssignedUsersAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return Repository.RelationshipManager.GetChildrenAsync<User>(this, RelationshipKeys.Common.Role.User, cancellation);
        }

        /// <summary>
        /// Adds a <paramref name="user" /> as a member of this <see cref="Role" />.
        /// </summary>
        /// <param name="user">The <see cref="User" /> to add.</param>
        /// <param name="updateLB">Whether any <see cref="LoadBalanceMemberType.Role" /> load balance assignments automatically
        /// assign new members.  If <see langword="true" /> new members are automatically assigned to load balance
        /// queues; otherwise, <see langword="false" />.</param>
        /// <param name="cancellation">Cancellation token</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="user" /> parameter is <see langword="null" />.</exception>
        /// <exception cref="Exception">Thrown when the user fails to get added.</exception>
        public Task AddUserAsync(User user, bool updateLB, CancellationToken cancellation)
        {
            AddUserToRoleCommand command = new AddUserToRoleCommand(this, user, updateLB);
            return Repository.ExecuteCommandAsync(command, cancellation);
        }

        /// <summary>
        /// Removes a <paramref name="user" /> as a member of this <see cref="Role" />.
        /// </summary>
        /// <param name="user">The <see cref="User" /> to remove.</param>
        /// <param name="updateLB">Whether any <see cref="LoadBalanceMemberType.Role" /> load balance assignments automatically
        /// remove members.  If <see langword="true" /> users are automatically removed from load balance
        /// queues; otherwise, <see langword="false" />.</param>
        /// <param name="cancellation">Cancellation token</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="user" /> parameter is <see langword="null" />.</exception>
        /// <exception cref="Exception">Thrown when the user doesn't exist for removal.</exception>
        public Task RemoveUserAsync(User user, bool updateLB, CancellationToken cancellation)
        {
            RemoveUserFromRoleCommand command = new RemoveUserFromRoleCommand(this, user, updateLB);
            return Repository.ExecuteCommandAsync(command, cancellation);
        }

        /// <summary>
        /// Determines whether or not the <see cref="Role" /> contains a specific
        /// <see cref="User" /> as a member.
        /// </summary>
        /// <param name="user">The <see cref="User" /> to check.</param>
        /// <returns><see langword="true" /> if the user is a member; otherwise, <see langword="false" />.</returns>
        public async Task<bool> ContainsUserAsync(User user)
        {
            // Membership is matched by ID, not by reference. A null user throws here because
            // user.ID is read inside the loop.
            foreach (User assignedUser in await GetAssignedUsersAsync())
            {
                if (assignedUser.ID == user.ID)
                {
                    return true;
                }
            }
            return false;
        }

        internal static async Task<Role> CreateAsync(Repository repository, string name, CancellationToken cancellation)
        {
            rolestable roleData = new rolestable();
            // The ID is allocated before the item exists. If creation fails afterwards, that ID
            // stays unused.
            roleData.rolenum = repository.AllocateNewID(RepositoryItemType.Role);
            roleData.rolename = name;

            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject(roleData, RepositoryItemData.DEFAULT_ELEMENTKEY);

            Role role = await RepositoryItemFactory.CreateAsync<Role>(repository, RepositoryItemType.Role, itemData, cancellation);
            // OnCreated runs before the item is added, so the repository receives an item already
            // flagged as created.
            role.OnCreated();
            await repository.AddRepositoryItemAsync(role);

            return role;
        }

        /// <summary>
        /// Deletes a role from the repository.
        /// </summary>
        /// <param name="role">The role to delete.</param>
        internal static Task DeleteAsync(Role role)
        {
            return role.Repository.RemoveRepositoryItemAsync(role);
        }

        public static Task<RepositoryItemList<Role>> GetRolesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<Role>(RepositoryItemType.Role);
        }

        public static Task<Role> FromIDAsync(
            Repository repository,
            ItemID id,
            CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<Role>(id, cancellation);
        }

        /// <summary>
        /// Adds a <paramref name="user" /> as a member of this <see cref="Role" />.
        /// </summary>
        /// <param name="user">The <see cref="User" /> to add.</param>
        /// <param name="updateLB">Whether any <see cref="LoadBalanceMemberType.Role" /> load balance assignments automatically
        /// assign new members.  If <see langword="true" /> new members are automatically assigned to load balance
        /// queues; otherwise, <see langword="false" />.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="user" /> parameter is <see langword="null" />.</exception>
        /// <exception cref="Exception">Thrown when the user fails to get added.</exception>
        internal async Task InternalAddUserAsync(User user, bool updateLB, CancellationToken cancellation = default)
        {
            // Make sure that this user isn't already included in this role
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, user, Common.Core.Repository.RelationshipKeys.Common.Role.User, cancellation))
            {
                // The add is refused when the relationship already exists, so a duplicate
                // membership surfaces as an exception rather than a no-op.
                throw new Exception(string.Format(
                    "Role {0} already contains the user {1}",
                    Name, user.Name));
            }

            // Check if there are any load balance queues that this user could
            // immediately get work from
            if (updateLB)
            {
                // Every queue in the repository is scanned. The cost grows with the queue count
                // times the number of roles on each queue.
                foreach (WFQueue workQueue in await Repository.GetAllItemsAsync<WFQueue>(RepositoryItemType.Queue))
                {
                    // Skip this queue if it is not using a role-based load balancing scheme
                    if (workQueue.LoadBalanceMemberType != LoadBalanceMemberType.Role)
                    {
                        continue;
                    }

                    // Skip this queue if it is not even using this role as a load balancing role
                    bool isAssociatedWithQueue = false;
                    foreach (Role associatedRole in await workQueue.LoadBalancing.GetRolesAsync(cancellation)) {
                        if (associatedRole.ID == this.ID)
                        {
                            isAssociatedWithQueue = true;
                            break;
                        }
                    }
                    if (!isAssociatedWithQueue) 
                    { 
                        continue;
                    }
                                        
                    foreach (UserGroup group in await workQueue.GetUserGroupsWithAccessAsync(cancellation))
                    {
                        // One matching group is enough, and the break keeps the user from being
                        // added to the same queue twice.
                        if (await group.ContainsUserAsync(user.DatabaseID, cancellation)) 
                        {
                            // Queue uses this role for load balancing, and the user meets all
                            // necessary criteria. The new user needs to be assigned to this queue.
                            await workQueue.LoadBalancing.AddLoadBalanceMemberAsync(user, false, cancellation).ConfigureAwait(false);
                            break;
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Removes a <paramref name="user" /> as a member of this <see cref="Role" />.
        /// </summary>
        /// <param name="user">The <see cref="User" /> to remove.</param>
        /// <param name="updateLB">Whether any <see cref="LoadBalanceMemberType.Role" /> load balance assignments automatically
        /// remove members.  If <see langword="true" /> users are automatically removed from load balance
        /// queues; otherwise, <see langword="false" />.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="user" /> parameter is <see langword="null" />.</exception>
        /// <exception cref="Exception">Thrown when the user doesn't exist for removal.</exception>
        internal async Task InternalRemoveUserAsync(User user, bool updateLB, CancellationToken cancellation = default)
        {
            // Try to remove the user
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, user, Common.Core.Repository.RelationshipKeys.Common.Role.User, CancellationToken.None))
            {
                throw new Exception(string.Format(
                    "Role {0} does not contain the user {1}",
                    Name, user.Name));
            }


            // Check if there are any load balance queues that this user could no longer get
            // work from
            if (updateLB)
            {
                foreach (WFQueue workQueue in await Repository.GetAllItemsAsync<WFQueue>(RepositoryItemType.Queue))
                {
                    if (workQueue.LoadBalanceMemberType != LoadBalanceMemberType.Role)
                    {
                        continue;
                    }

                    bool thisRoleAssignedToQ = false;
                    bool someOtherUsersRoleAssignedToQ = false;

                    // The loop stops at the first other role on the queue that still contains the
                    // user. If that role comes before this one, thisRoleAssignedToQ stays false,
                    // but the user is kept either way.
                    foreach (Role associatedRole in await workQueue.LoadBalancing.GetRolesAsync(cancellation)) 
                    {
                        if (associatedRole.ID == this.ID)
                        {
                            thisRoleAssignedToQ = true;
                        }
                        else if (await associatedRole.ContainsUserAsync(user))
                        {
                            someOtherUsersRoleAssignedToQ = true;
                            break;
                        }
                    }

                    // The user is removed from load balancing only when this role is the queue's
                    // sole remaining link to them.
                    if (thisRoleAssignedToQ && !someOtherUsersRoleAssignedToQ)
                    {
                        await workQueue.LoadBalancing.RemoveLoadBalanceMemberAsync(user, false, cancellation).ConfigureAwait(false);
                    }
                }
            }
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Any change to a role, whatever its kind or property, is persisted by running
            // UpdateRoleCommand.
            return Repository.ExecuteCommandAsync(new UpdateRoleCommand(this), cancellation);
        }
    }
}
