/*
 * Records moving a form document type association to a new position in its class. The class passed
 * in is used for the dirty set, while equality, execution and serialization use _dta.Class.
 * ExecuteAsync calls the same MoveClassDTAToIndex as the plain association sequence command.
 * SerializeAsync, however, reads the order from FormDocTypeAssociations, so the Sequence sent
 * reflects that collection, not DocTypeAssociations.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateFormDocTypeAssociationSequenceCommand : CommandBase, ICommandInternal
    {
        private WVClass _class;
        private WVDocTypeAssociation _dta;
        private long _toIndex;

        public UpdateFormDocTypeAssociationSequenceCommand(WVClass cls, WVDocTypeAssociation dta, long toIndex)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateFormDocTypeAssociationSequence, CommandScope.None)
        {
            _class = cls;
            _dta = dta;
            _toIndex = toIndex;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateFormDocTypeAssociationSequenceCommand;
            // Any two of these commands whose associations share a Class compare equal, whichever
            // association moved.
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
            // A null KeyItem alone is enough to return true. Otherwise the association or its
            // KeyItem must appear among the deleted IDs.
            if (_dta.KeyItem == null)
                return true;
            if (removeIDList.Contains(_dta.ID) ||
                (_dta.KeyItem != null && removeIDList.Contains(_dta.KeyItem.ID)))
                return true;
            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The move is synchronous and ignores the cancellation token; the long index goes
            // through as given.
            _dta.Class.MoveClassDTAToIndex(_dta, _toIndex);
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ClassID", _dta.Class.DatabaseID);
            // Example: FormDocTypeAssociations holding IDs 11, 15 and 13 is sent as Sequence [11,
            // 15, 13], under the class's DatabaseID as ClassID.
            command.SetProperty("Sequence", _dta.Class.FormDocTypeAssociations.Select(o => o.ID.DatabaseID).ToArray());

            return Task.FromResult(command);
        }
    }
}
