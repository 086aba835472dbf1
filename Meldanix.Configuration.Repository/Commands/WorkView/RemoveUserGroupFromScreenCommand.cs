/*
 * Builds a command that removes one user group from a WorkView screen. Nothing changes locally:
 * ExecuteAsync completes at once. The removal is carried only by the data SerializeAsync writes,
 * which is the screen's RM screen ID and the group's ID. The screen alone decides the dirty set
 * and whether the command refers to deleted items.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.WorkView;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Represents a command to remove a user group from am screen.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class RemoveUserGroupFromScreenCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private UserGroup _userGroup;
        private WVScreenComponent _screen;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="RemoveUserGroupFromScreenCommand" /> class.
        /// </summary>
        /// <param name="screen">The screen to remove the user group from.</param>
        /// <param name="userGroup">The user group to remove from the screen.</param>
        public RemoveUserGroupFromScreenCommand(WVScreenComponent screen, UserGroup userGroup)
            : base(screen.RepositoryItemType, RepositoryCommandType.RemoveUserGroupFromScreen, CommandScope.None)
        {
            // The screen's RepositoryItemType is read in the base call before these assignments,
            // so a null screen throws before the command exists.
            _userGroup = userGroup;
            _screen = screen;
        }
        #endregion

        #region Command Implementation
        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_screen, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // This checks the screen's repository ID, while SerializeAsync sends RMScreenID. The
            // user group's ID is not checked.
            return removeIDList.Contains(_screen.ID);
        }
        #endregion

        #region ICommandInternal Implementation
        Task ICommandInternal.ExecuteAsync(Repository connector,
            ExecuteCommandContext context, CancellationToken cancellation)
        {
            // This returns an already-completed task and changes no local state; the effect exists
            // only in the serialized command.
            return Task.CompletedTask;
        }
        #endregion
        #region ICommand Implementation
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The screen is identified by RMScreenID under the key "ID", not by its repository ID.
            command.SetProperty("ID",
                Utility.GetItemIDAsPropertyValue(_screen.RMScreenID));
            command.SetProperty("UserGroupID",
                Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult(command);
        }
        #endregion
    }
}
