/*
 * Describes refreshing the order of a sequenceable parent's children of one item type. Both the
 * parent and the item type go to UpdateChildSequenceCommandBase, and the rest of the behaviour is
 * inherited from that base.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// This command can be used to refresh the sequence of a parent's child objects.
    /// </summary>
    public class RefreshChildSequenceCommand<TParent, TChild>
        : UpdateChildSequenceCommandBase<TParent, TChild>
        where TParent : RepositoryItem, ISequenceableChild<TChild>
        where TChild : IRepositoryItem
    {
        /// <summary>
        /// No child instance is taken, so the caller names the child item type directly instead of
        /// it being read from a child, as MoveChildCommand does.
        /// </summary>
        public RefreshChildSequenceCommand(TParent parentComponent, RepositoryItemType childItemType)
            : base(parentComponent, childItemType)
        {
        }

        public override Task ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }
    }
}
