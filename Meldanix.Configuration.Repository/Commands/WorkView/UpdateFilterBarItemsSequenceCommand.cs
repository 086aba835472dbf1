/*
 * Records moving one item within a WorkView filter bar to a new index. ExecuteAsync moves the item
 * on the parent filter bar. SerializeAsync then sends the filter bar ID with the database IDs of
 * all its items in their current order, so the server receives the full resulting sequence, not
 * just the single move.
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
    public class UpdateFilterBarItemsSequenceCommand : CommandBase, ICommandInternal
    {
        private WVFilterBar _parentFilterBar;
        private WVFilterBarItem _filterBarItem;
        private int _toIndex;

        public UpdateFilterBarItemsSequenceCommand(WVFilterBar parentFilterBar, WVFilterBarItem filterBarItem, int toIndex)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateFilterBarItemSequence, CommandScope.None)
        {
            _parentFilterBar = parentFilterBar;
            _filterBarItem = filterBarItem;
            _toIndex = toIndex;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateFilterBarItemsSequenceCommand;
            // Only the parent filter bar decides equality, so two moves of different items on one
            // bar compare equal.
            return other != null && other._parentFilterBar == _parentFilterBar;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentFilterBar, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Returns true if either the filter bar or the moved item has been deleted. The move
            // cannot run without both.
            return removeIDList.Contains(_parentFilterBar.ID) || removeIDList.Contains(_filterBarItem.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The cancellation token is not passed to the move.
            return _parentFilterBar.MoveFilterBarItemToIndexAsync(_filterBarItem, _toIndex);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("FilterBarID", Utility.GetItemIDAsPropertyValue(_parentFilterBar.ID));
            // The sequence is read from the bar's Items when serialization runs, after any
            // executed moves. For example, items [4, 6, 2] with item 2 moved to index 0 become [2,
            // 4, 6].
            command.SetProperty("Sequence", _parentFilterBar.Items.Select(o => o.ID.DatabaseID).ToArray());

            return Task.FromResult(command);
        }
    }
}
