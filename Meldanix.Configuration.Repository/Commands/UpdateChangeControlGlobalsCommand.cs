/*
 * Sets the EVM URL on the repository's ChangeControlGlobals and carries the same value in the
 * command data under the "evmUrl" property.
 */
namespace Meldanix.Configuration.Repository.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update ChangeControlGlobals.
    /// </summary>
    public class UpdateChangeControlGlobalsCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// EVM Url.
        /// </summary>
        private string _evmUrl;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="evmUrl">EVM Url.</param>
        public UpdateChangeControlGlobalsCommand(string evmUrl)
            : base(RepositoryCommandType.UpdateChangeControlGlobals, CommandScope.None)
        {
            // Stored without validation; this same string is later written both to the globals and
            // to the command data.
            _evmUrl = evmUrl;
        }

        /// <summary>
        /// Serializes data for transfer.
        /// </summary>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The stored string is passed through unchanged under the lower-case key "evmUrl".
            command.SetProperty("evmUrl", _evmUrl);

            return Task.FromResult(command);
        }

        /// <summary>
        /// Gets dirty items.
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Reports no dirty items; the update is applied through the repository's
            // ChangeControlGlobals property in ExecuteAsync.
            return Task.FromResult(Enumerable.Empty<RepositoryItem>());
        }

        /// <inheritdoc/>>
        public override bool AllowMultiple
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc/>>
        public Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Assigns the value directly and completes synchronously; the context and cancellation
            // token are not consulted.
            repository.ChangeControlGlobals.EvmUrl = _evmUrl;
            return Task.CompletedTask;
        }
    }
}
