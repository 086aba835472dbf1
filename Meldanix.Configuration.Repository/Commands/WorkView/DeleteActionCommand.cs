/*
 * Deletes an action from a WorkView class. The action's ID is reported as a deleted item, the
 * class drives the dirty set, and ExecuteAsync removes the action through WVAction.DeleteAsync
 * together with the class. Serialization sends the action ID along with the class's default RM
 * screen ID.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class DeleteActionCommand : CommandBase, ICommandInternal, ICommand
    {
        private WVAction _action;
        private WVClass _wvClass;

        public DeleteActionCommand(WVClass cls, WVAction action)
            : base(RepositoryCommandType.WV_ClassDeleteAction, CommandScope.None)
        {
            _action = action;
            _wvClass = cls;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_wvClass, cancellation);
        }

        public override IEnumerable<ItemID> GetDeletedItems()
        {
            yield return _action.ID;
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // A class with no ID is skipped here; once the class itself is in the removal list,
            // this command is dropped.
            if (_wvClass.ID != null && removeIDList.Contains(_wvClass.ID))
            {
                return true;
            }

            // An action whose ID is listed but was never saved needs no delete of its own, so the
            // command is dropped; for a saved action whose ID is listed, false keeps the command.
            if (removeIDList.Contains(_action.ID) && !_action.ID.IsSaved)
                return true;

            return false;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ActionID", Utility.GetItemIDAsPropertyValue(_action.ID));
            command.SetProperty("DefaultScreenID", Utility.GetItemIDAsPropertyValue(_wvClass.DefaultRMScreenID));
            return Task.FromResult(command);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return WVAction.DeleteAsync(_wvClass, _action);
        }
    }
}
