namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Removes a generator from a generator set.
    /// </summary>
    public class RemoveGeneratorFromGeneratorSetCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// The item generator set.
        /// </summary>
        private ItemGeneratorSet _generatorSet;

        /// <summary>
        /// The generator to remove.
        /// </summary>
        private ItemGenerator _generator;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveGeneratorFromGeneratorSetCommand"/> class.
        /// </summary>
        /// <param name="itemGeneratorSet">
        /// The item generator set.
        /// </param>
        /// <param name="itemGenerator">
        /// The item Generator.
        /// </param>
        public RemoveGeneratorFromGeneratorSetCommand(ItemGeneratorSet itemGeneratorSet, ItemGenerator itemGenerator)
            : base(RepositoryCommandType.RemoveGenratorFromGeneratorSet, CommandScope.None)
        {
            _generatorSet = itemGeneratorSet;
            _generator = itemGenerator;
        }

        /// <summary>
        /// <see cref="ICommandInternal.GetDirtyItemsAsync(CancellationToken)"/>
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the set and its parents are marked dirty; the generator itself is not, since
            // only the set's membership changes.
            return ReturnItemAndParentsAsync(_generatorSet, cancellation);
        }

        /// <inheritdoc/>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // If either end of the link is deleted, this command is dropped, because detaching
            // from or detaching a deleted item has nothing to act on.
            if (removeIDList.Contains(_generatorSet.ID))
            {
                return true;
            }

            if (removeIDList.Contains(_generator.ID))
            {
                return true;
            }

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The cancellation token is not passed on, so this detach cannot be cancelled once
            // started.
            return _generatorSet.DetachItemGeneratorAsync(_generator);
        }

        /// <summary>
        /// <see cref="ICommandInternal.SerializeAsync(CancellationToken)"/>.
        /// </summary>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Only IDs are sent, so the server resolves both items by ID; the generator's own data
            // is not serialized.
            command.SetProperty("GeneratorSetID", Utility.GetItemIDAsPropertyValue(_generatorSet.ID));
            command.SetProperty("GeneratorID", Utility.GetItemIDAsPropertyValue(_generator.ID));
            return Task.FromResult(command);
        }
    }
}
