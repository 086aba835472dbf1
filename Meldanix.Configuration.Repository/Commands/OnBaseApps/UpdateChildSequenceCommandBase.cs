/*
 * Two-level base for commands that send a parent's complete child order. The non-generic class
 * holds the parent and treats commands for the same parent as equal. With AllowMultiple false, one
 * command per parent is kept; it also marks the parent dirty and is dropped when the parent is
 * deleted. The generic subclass adds the child item type. It reads the parent's sequenced children
 * only when serializing, so the order sent is the one current at that moment, however many changes
 * were queued.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

using System.Linq;

namespace Meldanix.Configuration.Repository.Commands.OnBaseApps
{
    /// <summary>
    /// the non-generic base command to update a parent item's child sequence
    /// </summary>
    public abstract class UpdateChildSequenceCommandBase : CommandBase
    {
        /// <summary>
        /// Key names for the serialized command's properties.
        /// </summary>
        public static readonly string ParentIDPropertyName = "ParentID";
        public static readonly string SequenceIDCollectionName = "Sequence";
        public static readonly string ChildItemType = "ChildItemType";
        public static readonly string ParentItemType = "ParentItemType";

        private readonly RepositoryItem _parentItem;
        public override bool AllowMultiple => false;

        /// <summary>
        /// The parent's item type is passed to the base constructor along with the
        /// UpdateChildSequence command type.
        /// </summary>
        protected UpdateChildSequenceCommandBase( RepositoryItem parent )
            : base( parent.RepositoryItemType, RepositoryCommandType.UpdateChildSequence, CommandScope.None )
        {
            Guard.VerifyArgumentNotNull( parent );
            _parentItem = parent;
        }

        public override bool IsEqualTo( ICommand command )
        {
            var typedCommand = command as UpdateChildSequenceCommandBase;
            // Equality depends only on the parent, so sequence commands for different child types
            // of the same parent also compare equal.
            return typedCommand != null && typedCommand._parentItem == _parentItem;
        }

        /// <summary>
        /// Each concrete command supplies its own execution step.
        /// </summary>
        public abstract Task ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation );

        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
        {
            return ReturnItemAndParentsAsync( _parentItem, cancellation );
        }

        public override bool RemoveDeletedItems( System.Collections.Generic.IEnumerable<ItemID> removeIDList )
        {
            // Dropped only when the parent is deleted; deleting one child does not remove the
            // command.
            return removeIDList.Contains( _parentItem.ID );
        }
    }

    /// <summary>
    /// the generic base command to update a parent item's child sequence
    /// </summary>
    public abstract class UpdateChildSequenceCommandBase<TParent, TChild> : UpdateChildSequenceCommandBase
        where TParent : RepositoryItem, ISequenceableChild<TChild>
        where TChild : IRepositoryItem
    {
        /// <summary>
        /// Written as ChildItemType in the serialized command.
        /// </summary>
        private readonly RepositoryItemType _childItemType;

        /// <summary>
        /// A typed reference to the same parent, so the parent's sequencing methods can be called;
        /// the base's field is private.
        /// </summary>
        protected readonly TParent _parentItem;

        protected UpdateChildSequenceCommandBase( TParent parent, RepositoryItemType childItemType )
            : base( parent )
        {
            Guard.VerifyArgumentNotNull( parent );
            _parentItem = parent;
            _childItemType = childItemType;
        }

        /// <summary>
        /// Fetches the parent's children in their current order, then writes the parent ID, the
        /// children's database IDs, and both item types as longs.
        /// </summary>
        public override async Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
        {
            var sequencedChildren = await _parentItem.GetSequencedChildrenAsync( cancellation );
            var command = new ClientRepositoryCommandData( CommandType );
            command.SetProperty( ParentIDPropertyName, _parentItem.ID.GetItemIDAsPropertyValue() );
            // Only each child's DatabaseID is sent, in sequence order; for children with database
            // IDs 12, 7 and 30 in that order, Sequence is [12, 7, 30].
            command.SetProperty( SequenceIDCollectionName, sequencedChildren.Select( o => o.ID.DatabaseID ).ToArray() );
            command.SetProperty( ChildItemType, (long)_childItemType );
            command.SetProperty( ParentItemType, (long)CommandRepositoryItemType );

            return command;
        }
    }
}
