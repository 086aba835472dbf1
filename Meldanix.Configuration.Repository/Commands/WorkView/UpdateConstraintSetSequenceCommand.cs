/*
 * Records moving one constraint set to a new position within a WorkView class. ExecuteAsync
 * performs the move on the class, and SerializeAsync then sends the class ID with the full ordered
 * list of constraint set database IDs. The whole final order is sent rather than the index, so the
 * serialized result depends on the class's ConstraintSets collection at the time of serialization.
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
    public class UpdateConstraintSetSequenceCommand: CommandBase, ICommandInternal
    {
        private WVClass _parentClass;
        private WVConstraintSet _constraintSet;
        private int _toIndex;

        public UpdateConstraintSetSequenceCommand(WVClass parentClass, WVConstraintSet constraintSet, int toIndex)
            : base(RepositoryCommandType.MeldanixWorkViewUpdateConstraintSetSequence, CommandScope.None)
        {
            _parentClass = parentClass;
            _constraintSet = constraintSet;
            _toIndex = toIndex;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateConstraintSetSequenceCommand;
            // Equality ignores which constraint set moved and where: any two of these commands on
            // the same class compare equal.
            return other != null && other._parentClass == _parentClass;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentClass, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Either deletion makes the command return true: the class that owns the order, or the
            // constraint set being moved.
            return removeIDList.Contains(_parentClass.ID) || removeIDList.Contains(_constraintSet.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The cancellation token is not passed to the move.
            return _parentClass.MoveConstraintSetToIndexAsync(_constraintSet, _toIndex);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ClassID", Utility.GetItemIDAsPropertyValue(_parentClass.ID));
            // Example: after moving set 12 to index 0 in [5, 12, 8], Sequence is [12, 5, 8].
            command.SetProperty("Sequence", _parentClass.ConstraintSets.Select(o => o.ID.DatabaseID).ToArray());

            return Task.FromResult(command);
        }
    }
}
