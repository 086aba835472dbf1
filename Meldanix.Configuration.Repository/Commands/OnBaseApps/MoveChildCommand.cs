/*
 * Records a move of a child item within its parent's sequence. The child's item type is passed to
 * the base as the sequence's child type. Execution completes immediately, and the serialized
 * output is the base's snapshot of the parent's current child order.
 */
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common;

namespace Meldanix.Configuration.Repository.Commands.OnBaseApps
{
    public class MoveChildCommand<TParent, TChild> : UpdateChildSequenceCommandBase<TParent, TChild>
        where TParent : RepositoryItem, ISequenceableChild<TChild>
        where TChild : IRepositoryItem
    {
        private TChild _childItem;
        private int _toIndex;

        /// <summary>
        /// childItem is read here for its RepositoryItemType, and the constructor stores it along
        /// with toIndex.
        /// </summary>
        public MoveChildCommand( TParent
            parentComponent, TChild childItem, int toIndex )
            : base( parentComponent, childItem.RepositoryItemType )
        {
            _childItem = childItem;
            _toIndex = toIndex;
        }

        /// <summary>
        /// Completes immediately without reordering anything.
        /// </summary>
        public override Task ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
        {
            return Task.CompletedTask;
        }
    }
}
