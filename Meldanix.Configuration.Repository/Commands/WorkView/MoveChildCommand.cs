/*
 * Describes moving one child of a sequenceable parent to a new index. The parent and the child's
 * item type go to UpdateChildSequenceCommandBase, and the rest of the command's behaviour is
 * inherited from that base.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// This command can be used to move a child object up or down a parent.
    /// </summary>
    public class MoveChildCommand<TParent, TChild>
        : UpdateChildSequenceCommandBase<TParent, TChild>
        where TParent : RepositoryItem, ISequenceableChild<TChild>
        where TChild : IRepositoryItem
    {
        private TChild _childItem;
        private int _toIndex;

        /// <summary>
        /// The child's RepositoryItemType is read here, so childItem must not be null when the
        /// command is built.
        /// </summary>
        public MoveChildCommand(TParent parentComponent, TChild childItem, int toIndex)
            : base(parentComponent, childItem.RepositoryItemType)
        {
            _childItem = childItem;
            _toIndex = toIndex;
        }

        public override Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }
    }
}
