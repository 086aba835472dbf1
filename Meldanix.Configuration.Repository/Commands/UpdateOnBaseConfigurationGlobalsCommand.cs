/*
 * Sets the OnBase configuration file URL on the repository's OnBaseConfigurationGlobals and
 * carries the same value in the command data under the "obConfigUrl" property.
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
    /// Command to update OnBase Configuration Globals.
    /// </summary>
    public class UpdateOnBaseConfigurationGlobalsCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Config File Url.
        /// </summary>
        private string _obConfigUrl;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obConfigUrl">Config File Url.</param>
        public UpdateOnBaseConfigurationGlobalsCommand(string obConfigUrl)
            : base(RepositoryCommandType.UpdateOnBaseConfigurationGlobals, CommandScope.None)
        {
            // Stored without validation; ExecuteAsync and SerializeAsync both use this string
            // unchanged.
            _obConfigUrl = obConfigUrl;
        }

        /// <summary>
        /// Serializes data for transfer.
        /// </summary>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The key is "obConfigUrl", which matches the constructor parameter name rather than
            // the ObConfigUrl property assigned in ExecuteAsync.
            command.SetProperty("obConfigUrl", _obConfigUrl);

            return Task.FromResult(command);
        }

        /// <summary>
        /// Gets dirty items.
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Returns an empty sequence, so no item and no parent is reported dirty for this
            // update.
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
            // Assigns the value directly and returns an already completed task; the context and
            // cancellation token are unused.
            repository.OnBaseConfigurationGlobals.ObConfigUrl = _obConfigUrl;
            return Task.CompletedTask;
        }
    }
}
