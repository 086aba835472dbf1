/*
 * Records moving a document type association to a new position in its class's list. ExecuteAsync
 * moves the association through _dta.Class, and SerializeAsync sends that class's full ordered
 * list of association database IDs. The class passed to the constructor is used only for the dirty
 * set. Equality, execution and serialization all go through the association's Class property.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateDocTypeAssociationSequenceCommand : CommandBase, ICommandInternal
    {
        private WVClass _class;
        private WVDocTypeAssociation _dta;
        private long _toIndex;

        public UpdateDocTypeAssociationSequenceCommand(WVClass cls, WVDocTypeAssociation dta, long toIndex)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateDocTypeAssociationSequence, CommandScope.None)
        {
            _class = cls;
            _dta = dta;
            _toIndex = toIndex;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateDocTypeAssociationSequenceCommand;
            // Equality compares the Class of each command's association, not the _class field. Two
            // moves on different associations in one class therefore compare equal.
            return other != null && other._dta.Class == _dta.Class;
        }

        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            var dirtyItems = new List<RepositoryItem>(await ReturnItemAndParentsAsync(_dta, cancellation)
                .ConfigureAwait(false));

            foreach (var item in await ReturnItemAndParentsAsync(_class, cancellation).ConfigureAwait(false))
            {
                if (dirtyItems.Contains(item) == false)
                {
                    dirtyItems.Add(item);
                }
            }
            return dirtyItems;
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // An association with no KeyItem makes this return true whatever IDs are passed.
            // Otherwise it returns true when the association itself or its KeyItem is in the
            // deleted list.
            if (_dta.KeyItem == null)
                return true;
            if (removeIDList.Contains(_dta.ID) ||
                (_dta.KeyItem != null && removeIDList.Contains(_dta.KeyItem.ID)))
                return true;
            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The move runs synchronously on the association's class, and the index is passed as a
            // long, unchanged.
            _dta.Class.MoveClassDTAToIndex(_dta, _toIndex);
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ClassID", _dta.Class.DatabaseID);
            // Example: moving association 40 to index 2 in [10, 20, 40, 30] gives Sequence [10,
            // 20, 40, 30]. Moving it to index 0 gives [40, 10, 20, 30].
            command.SetProperty("Sequence", _dta.Class.DocTypeAssociations.Select(o => o.ID.DatabaseID).ToArray());

            return Task.FromResult(command);
        }
    }
}
