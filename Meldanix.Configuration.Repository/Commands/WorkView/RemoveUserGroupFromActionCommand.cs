/*
 * Removes a user group from a WorkView action. Execution calls the action's DetachUserGroupAsync,
 * and serialization sends "UserGroupID" and "ActionID". The action alone drives both the dirty set
 * and removal on delete.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.WorkView;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Removes user group from an action
    /// </summary>
    public class RemoveUserGroupFromActionCommand : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// Group and action are fixed at construction; nothing else in the command changes them.
        /// </summary>
        private UserGroup _userGroup;
        private WVAction _action;

        public RemoveUserGroupFromActionCommand(WVAction action, UserGroup userGroup)
            : base(RepositoryCommandType.WV_ActionRemoveUserGroup, CommandScope.None)
        {
            this._userGroup = userGroup;
            this._action = action;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The action, not the user group, is what gets marked dirty, since the detach is made
            // on the action.
            return ReturnItemAndParentsAsync(_action, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // A deleted action drops the command; a deleted user group on its own does not make
            // this method return true.
            if (removeIDList.Contains(_action.ID))
                return true;

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _action.DetachUserGroupAsync(_userGroup);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData data = new ClientRepositoryCommandData(this.CommandType);
            data.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(this._userGroup.ID));
            data.SetProperty("ActionID", Utility.GetItemIDAsPropertyValue(this._action.ID));
            return Task.FromResult(data);
        }
    }
}
