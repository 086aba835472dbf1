using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AsyncUtils = Meldanix.Common.Core.OnBaseStudio.AsyncUtils;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a group of users.
    /// </summary>
    [RepositoryItem(RepositoryItemType.UserGroup)]
    public class UserGroup : RepositoryItem<usergroup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserGroup"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="itemType">The type of repository item.</param>
        /// <param name="itemData">The data for the repository item.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public UserGroup(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, usergroup.Columns.USERGROUPNUM, usergroup.Columns.USERGROUPNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        /// <summary>
        /// Gets an enumeration of users assigned to this user group.
        /// </summary>
        public IEnumerable<User> AssignedUsers => Repository.RelationshipManager.GetChildren<User>(this, RelationshipKeys.Common.UserGroup.User);

        /// <summary>
        /// Gets an enumeration of users assigned to this user group.
        /// </summary>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        public Task<IEnumerable<User>> GetAssignedUsersAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<User>(this, RelationshipKeys.Common.UserGroup.User, cancellation);
        }

        /// <summary>
        /// Gets an enumeration of institutions assigned to this user group
        /// </summary>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        public Task<IEnumerable<Institution>> GetInstitutionsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<Institution>(this, RelationshipKeys.Common.UserGroup.Institution, cancellation);
        }

        /// <summary>
        /// Returns a value indicating that this user group contains the given user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>True if the user is assigned to this user group</returns>
        public bool ContainsUser(User user)
        {
            return ContainsUser(user.DatabaseID);
        }

        /// <summary>
        /// Returns a value indicating that this user group contains the given user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>True if the user is assigned to this user group</returns>
        public Task<bool> ContainsUserAsync(User user, CancellationToken cancellation)
        {
            return ContainsUserAsync(user.DatabaseID, cancellation);
        }

        /// <summary>
        /// Returns a value indicating that this user group contains the given user.
        /// </summary>
        /// <param name="userId">The user ID.</param>
        /// <returns>True if the user is assigned to this user group</returns>
        public bool ContainsUser(long userId)
        {
            // Blocks the caller until the membership check completes and cannot be cancelled.
            return AsyncUtils.RunSynchronously(() => ContainsUserAsync(userId, CancellationToken.None));
        }

        /// <summary>
        /// Returns a value indicating that this user group contains the given user.
        /// </summary>
        /// <param name="userId">The user ID.</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>True if the user is assigned to this user group</returns>
        public async Task<bool> ContainsUserAsync(long userId, CancellationToken cancellation)
        {
            // Fast path without the semaphore; once built the cached set answers every later call
            // until a refresh clears it.
            HashSet<long> assignedUserIds = _assignedUserIds;
            if (assignedUserIds is null)
            {
                // The semaphore admits one builder at a time; cancellation while waiting throws
                // before anything is cached.
                await _containsUserSemaphore.WaitAsync(cancellation).ConfigureAwait(false);
                try
                {
                    // Checked again after entering, because another caller may have built the set
                    // while this one waited.
                    assignedUserIds = _assignedUserIds;
                    if (assignedUserIds is null)
                    {
                        // The set is built fully before being published, so readers never see a
                        // half-filled set.
                        HashSet<long> userIds = new();
                        foreach (User user in await GetAssignedUsersAsync(cancellation).ConfigureAwait(false))
                        {
                            // Duplicate ids collapse in the set, so repeated relationship entries
                            // are harmless.
                            userIds.Add(user.DatabaseID);
                        }

                        _assignedUserIds = assignedUserIds = userIds;
                    }
                }
                finally
                {
                    // Released in finally so a failed or cancelled load does not block later
                    // callers; the cache then stays null and the next call retries.
                    _containsUserSemaphore.Release();
                }
            }

            // Reads the local copy, so a refresh that nulls the field between the check above and
            // here does not affect this call.
            return assignedUserIds.Contains(userId);
        }

        /// <inheritdoc/>
        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            // Dropping the cache forces the next membership check to reload assigned users after a
            // refresh.
            _assignedUserIds = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets all user groups
        /// </summary>
        /// <param name="repository">The repoitory</param>
        /// <returns>All user groups;</returns>
        public static Task<RepositoryItemList<UserGroup>> GetUserGroupsAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<UserGroup>(RepositoryItemType.UserGroup);
        }

        /// <summary>
        /// Gets all user groups
        /// </summary>
        /// <param name="repository">The repoitory</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>All user groups;</returns>
        public static Task<RepositoryItemList<UserGroup>> GetUserGroupsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<UserGroup>(RepositoryItemType.UserGroup, cancellation);
        }

        /// <summary>
        /// Returns the user group with the corresponding id, if it exists in the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The user group id.</param>
        /// <returns>If the user group exists, the user group object; otherwise, null.</returns>
        public static UserGroup FromID(Repository repository, ItemID id)
        {
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));
        }

        /// <summary>
        /// Returns the user group with the corresponding id, if it exists in the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The user group id.</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>If the user group exists, the user group object; otherwise, null.</returns>
        public static Task<UserGroup> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
            => repository.TryGetRepositoryItemAsync<UserGroup>(id, cancellation);

        private static readonly Func<usergroup, long> fnGetID = (o) => o.usergroupnum;
        private static readonly Action<usergroup, long> fnSetID = (o, v) => o.usergroupnum = v;

        private static readonly Func<usergroup, string> fnGetName = (o) => o.usergroupname;
        private static readonly Action<usergroup, string> fnSetName = (o, v) => o.usergroupname = v;

        private HashSet<long> _assignedUserIds;
        /// <summary>
        /// Initial count 1 makes the semaphore act as a mutex around cache building.
        /// </summary>
        private readonly SemaphoreSlim _containsUserSemaphore = new(1);
    }
}
