/*
 * Records a new order for a parent item's children as a queued repository command. The non-generic
 * class ties the command to a single parent: commands are equal when they hold the same parent
 * instance, the parent and its ancestors are reported dirty, and the command is dropped once the
 * parent's ID appears among deleted IDs. The generic subclass adds the child item type and builds
 * the client payload. That payload reads the parent's sequenced children when SerializeAsync runs,
 * so it carries the order at that moment; the command itself stores no order. Concrete subclasses
 * supply ExecuteAsync.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands
{
    public abstract class UpdateChildSequenceCommandBase : CommandBase
    {
        #region Public Fields
        /// <summary>
        /// These are the payload key names that SerializeAsync in the generic subclass writes
        /// under, so code reading the payload must use the same strings.
        /// </summary>
        public static readonly string ParentIDPropertyName = "ParentID";
        public static readonly string SequenceIDCollectionName = "Sequence";
        public static readonly string ChildItemType = "ChildItemType";
        public static readonly string ParentItemType = "ParentItemType";
        #endregion

        #region Private Fields
        private readonly RepositoryItem _parentItem;
        #endregion

        #region Constructors
        /// <summary>
        /// The command's repository item type is taken from the parent, not from the children being
        /// reordered.
        /// </summary>
        protected UpdateChildSequenceCommandBase(RepositoryItem parent) : base(parent.RepositoryItemType, RepositoryCommandType.UpdateChildSequence, CommandScope.None)
        {
            Guard.VerifyArgumentNotNull(parent);
            _parentItem = parent;
        }
        #endregion

        #region ICommand Implementation
        public override bool AllowMultiple => false;
        
        public override bool IsEqualTo(ICommand command)
        {
            // Parents are compared by reference, so two commands on the same parent instance match
            // even when they are different subclasses.
            return command is UpdateChildSequenceCommandBase other && other._parentItem == _parentItem;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Reordering changes the parent, so the parent and its parents are reported dirty; the
            // children themselves are not listed.
            return ReturnItemAndParentsAsync(_parentItem, cancellation);
        }
        #endregion

        #region ICommandInternal Implementation
        public override bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIDList)
        {
            // Only deletion of the parent cancels the command; deleting one of its children does
            // not match here.
            return removeIDList.Contains(_parentItem.ID);
        }

        public abstract Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation);
        #endregion

    }

    /// <summary>
    /// TParent must expose its sequenced children so SerializeAsync can read their current order.
    /// </summary>
    public abstract class UpdateChildSequenceCommandBase<TParent, TChild> : UpdateChildSequenceCommandBase
        where TParent : RepositoryItem, ISequenceableChild<TChild>
        where TChild : IRepositoryItem
    {
        #region Private Fields
        private readonly RepositoryItemType _childItemType;
        /// <summary>
        /// Holds the same parent passed to the base constructor, but typed as TParent so
        /// GetSequencedChildrenAsync is reachable.
        /// </summary>
        protected readonly TParent _parentItem;
        #endregion

        #region Constructors
        protected UpdateChildSequenceCommandBase(TParent parent, RepositoryItemType childItemType) : base(parent)
        {
            Guard.VerifyArgumentNotNull(parent);
            this._parentItem = parent;
            this._childItemType = childItemType;
        }
        #endregion

        #region ICommandInternal Implementation
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // The order is read at serialization time, so reorders made after the command was
            // queued are included in what is sent.
            var sequencedChildren = await _parentItem.GetSequencedChildrenAsync(cancellation);

            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty(ParentIDPropertyName, Utility.GetItemIDAsPropertyValue(_parentItem.ID));
            // Only database IDs are sent. For example, children with database IDs 7, 3 and 9 in
            // that order give Sequence = [7, 3, 9].
            command.SetProperty(SequenceIDCollectionName, sequencedChildren.Select(o => o.ID.DatabaseID).ToArray());
            // Both item types are enum values cast to long for the payload.
            command.SetProperty(ChildItemType, (long)_childItemType);
            command.SetProperty(ParentItemType, (long)CommandRepositoryItemType);

            return command;
        } 
        #endregion 
    }
}
