using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Defines a command for adding a <see cref="UserGroup" /> to
    /// a <see cref="WVAction" /> in the repository.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <internal />
    public class AddUserGroupToActionCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddUserGroupToActionCommand" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="userGroup">The user group.</param>
        public AddUserGroupToActionCommand(WVAction action, UserGroup userGroup)
            : base(RepositoryCommandType.WorkViewAddExistingUserGroupToAction, CommandScope.None)
        {
            Action = action;
            UserGroup = userGroup;
        }

        /// <summary>
        /// Gets the action to which the user group was added.
        /// </summary>
        public WVAction Action { get; private set; }
        /// <summary>
        /// Gets the user group added to the action
        /// </summary>
        public UserGroup UserGroup { get; private set; }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the action and its parents are reported dirty.
            return ReturnItemAndParentsAsync(Action, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only deleting the action removes the command; deleting the user group does not.
            if (removeIDList.Contains(Action.ID))
            {
                return true;
            }
            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Execution only attaches an existing user group to the action.
            return Action.AttachUserGroupAsync(UserGroup);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Both IDs are sent so the server can recreate the link.
            command.SetProperty("ActionID", Utility.GetItemIDAsPropertyValue(Action.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(UserGroup.ID));
            return Task.FromResult(command);
        }
    }
}
