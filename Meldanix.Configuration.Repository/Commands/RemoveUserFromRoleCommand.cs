namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Removes a user from a Role.
    /// </summary>
    public class RemoveUserFromRoleCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// The Role.
        /// </summary>
        private Role _role;

        /// <summary>
        /// The user to remove.
        /// </summary>
        private User _user;

        /// <summary>
        /// Indicates whether or not to update LB.
        /// </summary>
        private bool _updateLB;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveUserFromRoleCommand"/> class.
        /// </summary>
        /// <param name="role">
        /// The item role.
        /// </param>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <param name="updateLB">Indicates whether or not to update LB.</param>
        public RemoveUserFromRoleCommand(Role role, User user, bool updateLB)
            : base(RepositoryCommandType.RemoveUsersFromRole, CommandScope.None)
        {
            _role = role;
            _user = user;
            _updateLB = updateLB;
        }

        /// <summary>
        /// <see cref="ICommandInternal.GetDirtyItemsAsync(CancellationToken)"/>
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the role and its parents are marked dirty; the user item is left unchanged.
            return ReturnItemAndParentsAsync(_role, cancellation);
        }

        /// <inheritdoc/>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Dropped when either the role or the user is deleted, so no removal is sent for a
            // missing item.
            if (removeIDList.Contains(_role.ID))
            {
                return true;
            }

            if (removeIDList.Contains(_user.ID))
            {
                return true;
            }

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The update flag is passed through unchanged, and it is serialized too, so client and
            // server act alike.
            return _role.InternalRemoveUserAsync(_user, _updateLB, cancellation);
        }

        /// <summary>
        /// <see cref="ICommandInternal.SerializeAsync(CancellationToken)"/>.
        /// </summary>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("RoleID", Utility.GetItemIDAsPropertyValue(_role.ID));
            command.SetProperty("UserID", Utility.GetItemIDAsPropertyValue(_user.ID));
            // Sent as a plain bool alongside the IDs so the server applies the same flag.
            command.SetProperty("UpdateLB", _updateLB);
            return Task.FromResult(command);
        }
    }
}
