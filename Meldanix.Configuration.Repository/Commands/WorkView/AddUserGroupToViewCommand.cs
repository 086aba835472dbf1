using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Configuration.Repository.Items.WorkView.Components;

using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Adds user group to a view component
    /// </summary>
    public class AddUserGroupToViewCommand : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// The item type comes from the view itself.
        /// </summary>
        public AddUserGroupToViewCommand(WVViewComponent view, UserGroup userGroup)
            : base(view.RepositoryItemType, RepositoryCommandType.WV_ViewAddUserGroup, CommandScope.None)
        {
            this.View = view;
            this.UserGroup = userGroup;
        }

        public WVViewComponent View { get; private set; }
        public UserGroup UserGroup { get; private set; }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(View, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The command is dropped once its view is deleted.
            if (removeIDList.Contains(View.ID))
                return true;

            //When we are adding an object to a deleted object we will have already 
            //added ID to the deleted list ... no need to add a delete command here.
            //However we can't exclude this because client code may be responsible for adding 
            //the delete command.

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Unlike the screen command, this one also attaches the group to the local view when
            // it runs.
            return View.AttachUserGroupAsync(UserGroup);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData data = new ClientRepositoryCommandData(this.CommandType);
            // The view's RMViewID is sent here, not its repository item ID.
            data.SetProperty("ID", Utility.GetItemIDAsPropertyValue(View.RMViewID));
            data.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(UserGroup.ID));
            return Task.FromResult(data);
        }
    }
}
