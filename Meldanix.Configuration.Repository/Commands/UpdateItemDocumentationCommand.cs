namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Configuration.Repository.Items.Interfaces;

    /// <summary>
    /// Command to update the Documentation field for items that implement the IItemDocumentation interface.
    /// </summary>
    public class UpdateItemDocumentationCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// The repository item to be updated.
        /// </summary>
        private readonly RepositoryItem _item;

        /// <summary>
        /// Constructs a new instance of the <see cref="UpdateItemDocumentationCommand"/> command.
        /// </summary>
        /// <param name="item"><see cref="RepositoryItem"/> The item to update.</param>
        public UpdateItemDocumentationCommand(RepositoryItem item)
            : base(RepositoryCommandType.UpdateItemDocumentation, CommandScope.LifeCycle)
        {
            // Null and the interface are checked here so that later reads of the item's
            // documentation and lifecycle ID can assume both hold.
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item));

            if (!(item is IItemDocumentation))
            {
                throw new System.ArgumentException("Repository item must implement IItemDocumentation");
            }

            _item = item;
        }

        /// <inheritdoc/>
        public override Common.Core.Configuration.ItemID LifeCycleID
        {
            // Lifecycle scope: a lifecycle uses its own ID, a scoped item uses its owner's ID,
            // anything else gives null.
            get
            {
                // First check if we are a LifeCycle, that would give us our LC ID.
                if (_item is WFLifeCycle lifeCycle)
                {
                    return lifeCycle.ID;
                }

                // If we didn't find ourself with a LC ID, check whether we are an ILifeCycleScope.
                if (_item is ILifeCycleScope scope)
                {
                    return scope.LifeCycleID;
                }

                return null;
            }
        }

        /// <inheritdoc/>
        public override bool AllowMultiple
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public override bool IsEqualTo(ICommand command)
        {
            if (command is UpdateItemDocumentationCommand myCommand)
            {
                // Compared by reference, so only the latest documentation update per item is kept.
                return myCommand._item == _item;
            }

            return false;
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_item, cancellation);
        }

        /// <inheritdoc/>
        public override bool RemoveDeletedItems(IEnumerable<global::Meldanix.Common.Core.Configuration.ItemID> removeIDList)
        {
            // The command is dropped if its item is deleted.
            return removeIDList.Contains(_item.ID);
        }

        /// <summary>
        /// <see cref="ICommandInternal.ExecuteAsync(Repository, ExecuteCommandContext, CancellationToken)"/>.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Nothing to apply locally; the documentation is already on the item and is only sent
            // to the server.
            return Task.CompletedTask;
        }

        /// <summary>
        /// <see cref="ICommandInternal.SerializeAsync(CancellationToken)"/>.
        /// </summary>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Only the documentation element is sent, not the rest of the item.
            command.AddElement("Documentation", _item._documentation.ToElement());
            return Task.FromResult(command);
        }
    }
}
