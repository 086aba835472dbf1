namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update an existing repository item.
    /// </summary>
    public class UpdateCommandBase<T> : CommandBase, ICommandInternal where T : RepositoryItem
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="UpdateCommandBase{T}"/> command.
        /// </summary>
        /// <param name="commandRepositoryItemType">The <see cref="RepositoryItemType"/> of the item that is being updated
        /// by this command</param>
        /// <param name="commandType">The Command Type.</param>
        /// <param name="repositoryItem">The item to update.</param>
        /// <param name="serializeCreatedItemDataObjects">Indicates whether or not it is required to serialize the item
        /// attributes.</param>
        protected UpdateCommandBase(
            RepositoryItemType commandRepositoryItemType,
            RepositoryCommandType commandType,
            T repositoryItem,
            bool serializeCreatedItemDataObjects)
            : base(commandRepositoryItemType, commandType, CommandScope.None)
        {
            // The item is not checked for null; a null here fails later when its ID is read.
            _repositoryItem = repositoryItem;
            _serializeCreatedItemDataObjects = serializeCreatedItemDataObjects;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="UpdateCommandBase{T}"/> command.
        /// </summary>
        /// <param name="commandType">The Command Type.</param>
        /// <param name="repositoryItem">The item to update.</param>
        /// <param name="serializeCreatedItemDataObjects">Indicates whether or not it is required to serialize the item
        /// attributes.</param>
        protected UpdateCommandBase(
            RepositoryCommandType commandType,
            T repositoryItem,
            bool serializeCreatedItemDataObjects)
            : base(commandType, CommandScope.None)
        {
            _repositoryItem = repositoryItem;
            _serializeCreatedItemDataObjects = serializeCreatedItemDataObjects;
        }

        /// <inheritdoc/>>
        public override bool AllowMultiple
        {
            get
            {
                // Only one update per item is kept in the queue; IsEqualTo decides which commands
                // count as the same.
                return false;
            }
        }

        /// <inheritdoc/>>
        public override bool IsEqualTo(ICommand command)
        {
            var updateCommand = command as UpdateCommandBase<T>;
            if (updateCommand == null)
            {
                return false;
            }

            // The runtime types must match exactly, so two different subclasses over the same item
            // type stay distinct. Example: two UpdateRoleCommand instances for one role are equal;
            // a different subclass of UpdateCommandBase<Role> is not.
            var otherCommandType = this.GetType();
            var myCommandType = command.GetType();
            // Items are compared by reference, so two instances with the same ID do not count as
            // equal.
            return myCommandType == otherCommandType && updateCommand._repositoryItem == _repositoryItem;
        }

        /// <inheritdoc/>>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
        }

        /// <inheritdoc/>>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The update is dropped once its item is deleted, since there would be nothing left to
            // update.
            if (removeIDList.Contains(_repositoryItem.ID))
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>>
        public Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteOverrideAsync(repository, context, _repositoryItem, cancellation);
        }

        /// <summary>
        /// Called when the command is executed.
        /// </summary>
        /// <param name="repository">The repository to use for executing the command.</param>
        /// <param name="context"><see cref="ExecuteCommandContext"/></param>
        /// <param name="repositoryItem">The item to update.</param>
        /// <param name="cancellation">Cancellation token. </param>
        /// <returns><see cref="Task"/>Awaitable task.</returns>
        protected virtual Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, T repositoryItem, CancellationToken cancellation)
        {
            // Does nothing by default: the item is assumed to be changed already, and the command
            // only marks it dirty and carries it to the server.
            return Task.CompletedTask;
        }

        /// <summary>
        /// <see cref="ICommandInternal.SerializeAsync(CancellationToken)"/>
        /// </summary>
        /// <returns>The Command with results.</returns>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // When false, only the command type plus whatever SerializeOverrideAsync adds is sent.
            if (_serializeCreatedItemDataObjects)
            {
                await command.AddDataObjectsAsync(_repositoryItem).ConfigureAwait(false);
            }

            // Runs after the item data is added, so overrides can add to or rely on that data.
            await SerializeOverrideAsync(command, _repositoryItem, cancellation).ConfigureAwait(false);
            return command;
        }

        /// <summary>
        /// Called when the command has been serialized for sending to the server.
        /// </summary>
        /// <param name="command">The command to deserialize on the server.</param>
        /// <param name="repositoryItem">The item to update.</param>
        /// <param name="cancelation">Cancellation token. </param>
        /// <returns><see cref="Task"/>Awaitable task.</returns>
        protected virtual Task SerializeOverrideAsync(RepositoryCommandData command, T repositoryItem, CancellationToken cancelation)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The repository item to be updated.
        /// </summary>
        private T _repositoryItem;

        /// <summary>
        /// Whether to serialize included object datas.
        /// </summary>
        private bool _serializeCreatedItemDataObjects;
    }
}
