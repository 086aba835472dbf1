namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Delete EIS Serialization Type Command.
    /// </summary>
    public class DeleteEISSerializationTypeCommand : DeleteCommandBase<EISSerializationType>
    {

        /// <summary>
        /// eisSerializationType
        /// </summary>
        private EISSerializationType _eisSerializationType;

        /// <summary>
        /// DeleteEISSerializationTypeCommand
        /// </summary>
        public DeleteEISSerializationTypeCommand(EISSerializationType eisSerializationType)
            : base(RepositoryCommandType.DeleteEISSerializationType, string.Empty, eisSerializationType)
        {
            // Kept so the deleted item's ID can still be reported and its parents marked dirty
            // after deletion.
            _eisSerializationType = eisSerializationType;
        }

        /// <summary>
        /// <see cref="ICommand.GetDeletedItems"/>
        /// </summary>
        public override IEnumerable<Common.Core.Configuration.ItemID> GetDeletedItems()
        {
            // Exactly one ID is reported: the serialization type itself, not its children.
            yield return _eisSerializationType.ID;
        }

        /// <summary>
        /// <see cref="ICommandInternal.GetDirtyItemsAsync(CancellationToken)"/>
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The item and its parents are dirty, so the parent containers are saved along with
            // the deletion.
            return ReturnItemAndParentsAsync(_eisSerializationType, cancellation);
        }

        /// <summary>
        /// <see cref="DeleteCommandBase{T}.ExecuteOverrideAsync(Repository, T, CancellationToken)"/>
        /// </summary>
        protected override Task ExecuteOverrideAsync(
            Repository repository, EISSerializationType eisSerializationType, CancellationToken cancellation)
        {
            return EISSerializationType.DeleteAsync(eisSerializationType);
        }

        /// <summary>
        /// Serializes the deleted object for deletion on the server
        /// </summary>
        /// <param name="command">The command to deserialize on the server.</param>
        /// <param name="eisSerializationType">The deleted object.</param>
        /// <param name="cancellation">Cancellation token.</param>
        /// <returns>The task with the result set.</returns>
        protected override async Task SerializeOverrideAsync(
            RepositoryCommandData command, EISSerializationType eisSerializationType, CancellationToken cancellation)
        {
            // The whole deleted object is sent, not just its ID, so the server can identify what
            // to delete.
            await command.AddDataObjectsAsync(eisSerializationType);
        }
    }
}
