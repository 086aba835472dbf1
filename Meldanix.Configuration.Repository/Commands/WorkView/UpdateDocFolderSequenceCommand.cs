/*
 * Sends the current order of a WorkView class's document folders as a repository command.
 * ExecuteAsync changes nothing, so the order sent is whatever the class's DocFolders collection
 * holds when SerializeAsync runs. Any two of these commands on the same class compare equal, and
 * only deleting that class makes RemoveDeletedItems return true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateDocFolderSequenceCommand : CommandBase, ICommandInternal
    {
        private WVClass _class;

        public UpdateDocFolderSequenceCommand(WVClass cls)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateDocFolderSequence, CommandScope.None)
        {
            _class = cls;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateDocFolderSequenceCommand;
            return other != null && other._class == _class;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_class, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the class ID is checked; deleting a single folder does not return true here.
            if (removeIDList.Contains(_class.ID))
                return true;
            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Returns a completed task without touching the repository.
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            // Unlike the sibling sequence commands, this writes the raw DatabaseID values
            // directly, not through Utility.GetItemIDAsPropertyValue. The list is sent under
            // IDList instead of Sequence.
            command.SetProperty("ClassID", _class.DatabaseID);
            command.SetProperty("IDList", _class.DocFolders.Select(o => o.DatabaseID).ToArray());
            return Task.FromResult(command);
        }
    }
}
