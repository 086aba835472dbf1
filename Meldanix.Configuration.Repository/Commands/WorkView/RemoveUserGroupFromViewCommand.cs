/*
 * Builds a command that removes one user group from a WorkView view. ExecuteAsync detaches the
 * group from the view locally. SerializeAsync writes the group ID and the view's RM view ID into
 * command data. The view alone decides the dirty set and whether the command refers to deleted
 * items.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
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
    /// Represents a command to remove a user group from am view.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class RemoveUserGroupFromViewCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private UserGroup _userGroup;
        private WVViewComponent _view;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveUserGroupFromViewCommand" /> class.
        /// </summary>
        /// <param name="view">The view to remove the user group from.</param>
        /// <param name="userGroup">The user group to remove from the view.</param>
        public RemoveUserGroupFromViewCommand(WVViewComponent view, UserGroup userGroup)
            : base(view.RepositoryItemType, RepositoryCommandType.RemoveUserGroupFromView, CommandScope.None)
        {
            // The view's RepositoryItemType is read in the base call first, so a null view throws
            // before either field is set.
            _userGroup = userGroup;
            _view = view;
        }
        #endregion

        #region Command Implementation
        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The view is the only item passed to the base helper for the dirty set.
            return ReturnItemAndParentsAsync(_view, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the view's ID counts here; a deleted user group on its own gives false.
            if (removeIDList.Contains(_view.ID))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        Task ICommandInternal.ExecuteAsync(Repository connector, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            // The detach task is returned without awaiting, so its completion and any exception
            // pass straight to the caller.
            return _view.DetachUserGroupAsync(_userGroup);
        }
        #endregion

        #region ICommand Implementation
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("UserGroupID",
                Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            // The view is sent by RMViewID under "ID", while the dirty-item and deleted-item
            // checks use its repository ID.
            command.SetProperty("ID",
                Utility.GetItemIDAsPropertyValue(_view.RMViewID));
            return Task.FromResult(command);
        }
        #endregion
    }
}
