/*
 * Records a full new ordering of a WorkView class's object headers and footers. ExecuteAsync walks
 * the supplied order and moves each entry to successive indexes starting at zero. SerializeAsync
 * then reads the class's head/foot list back and sends its database IDs as the sequence. Any two
 * of these commands on the same class compare equal, and only deleting that class makes
 * RemoveDeletedItems return true.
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
    public class UpdateObjectHeaderSequenceCommand : CommandBase, ICommandInternal
    {
        private WVClass _parentClass;
        /// <summary>
        /// Stored as an IEnumerable and enumerated only when ExecuteAsync runs. A lazy sequence is
        /// therefore evaluated at execution time, not at construction.
        /// </summary>
        private IEnumerable<WVObjectHeadFoot> _newOrder;

        public UpdateObjectHeaderSequenceCommand(WVClass parentClass, IEnumerable<WVObjectHeadFoot> newOrder)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateObjectHeadFootSequence, CommandScope.None)
        {
            _parentClass = parentClass;
            _newOrder = newOrder;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateObjectHeaderSequenceCommand;
            return other != null && other._parentClass == _parentClass;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentClass, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_parentClass.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            // Each move places the next entry at the following index, so earlier placements are
            // not disturbed. Example: newOrder [C, A, B] moves C to 0, then A to 1, then B to 2,
            // giving [C, A, B].
            int index = 0;
            foreach (var headFoot in _newOrder)
            {
                await _parentClass.MoveObjectHeadFootAsync(headFoot, index);
                index++;
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ClassID", Utility.GetItemIDAsPropertyValue(_parentClass.ID));
            // The order is read back from the class rather than taken from _newOrder, so it also
            // includes any entries not listed in _newOrder.
            command.SetProperty("Sequence", (await _parentClass.GetObjectHeadFootsAsync(cancellation)).Select(o => o.ID.DatabaseID).ToArray());
            return command;
        }
    }
}
