/*
 * Records that a user group is to be added to a WorkView screen component. The screen supplies the
 * command's item type and its dirty set, and a deleted screen makes the command removable.
 * Serialization sends the screen's RMScreenID together with the user group ID.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Configuration.Repository.Items.WorkView.Components;

using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class AddUserGroupToScreenCommand : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// The item type handed to the base comes from the screen, so the command reports whatever
        /// type that screen component carries.
        /// </summary>
        public AddUserGroupToScreenCommand(WVScreenComponent screen, UserGroup userGroup)
            : base(screen.RepositoryItemType, RepositoryCommandType.WV_ScreenAddUserGroup, CommandScope.None)
        {
            this.Screen = screen;
            this.UserGroup = userGroup;
        }

        public WVScreenComponent Screen { get; private set; }
        public UserGroup UserGroup { get; private set; }

        /// <summary>
        /// Dirty items are those ReturnItemAndParentsAsync yields for the screen; the user group is
        /// not passed in.
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(Screen, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Returning true marks the command for removal once the screen's ID is in the removal
            // list; the user group's ID is not checked.
            if (removeIDList.Contains(Screen.ID))
                return true;

            //When we are adding an object to a deleted object we will have already 
            //added ID to the deleted list ... no need to add a delete command here.
            //However we can't exclude this because client code may be responsible for adding 
            //the delete command.

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData data = new ClientRepositoryCommandData(this.CommandType);
            // The "ID" property carries Screen.RMScreenID, not Screen.ID, which is the value
            // RemoveDeletedItems matches on.
            data.SetProperty("ID", Utility.GetItemIDAsPropertyValue(Screen.RMScreenID));
            data.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(UserGroup.ID));
            return Task.FromResult(data);
        }
    }
}
