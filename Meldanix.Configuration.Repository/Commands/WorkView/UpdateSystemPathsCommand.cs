/*
 * Sets four folder paths in the repository's WorkViewGlobals and sends them to the client.
 * ExecuteAsync assigns the captured strings to the globals, and SerializeAsync writes them under
 * camel-case keys. No item is marked dirty, and any two instances are equal.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateSystemPathsCommand : CommandBase, ICommandInternal
    {
        private string _styleSheetPath;
        private string _resourcePath;
        private string _resourceBackupPath;
        private string _mobileAppsPath;

        /// <summary>
        /// Paths are stored as given. They are not checked for existence, format or null.
        /// </summary>
        public UpdateSystemPathsCommand(string styleSheetPath, string resourcePath, string resourceBackupPath, string mobileAppsPath) : base(RepositoryCommandType.UpdateSystemPaths, CommandScope.None)
        {
            _styleSheetPath = styleSheetPath;
            _resourcePath = resourcePath;
            _resourceBackupPath = resourceBackupPath;
            _mobileAppsPath = mobileAppsPath;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the globals change, so no repository item is reported dirty.
            return Task.FromResult<IEnumerable<RepositoryItem>>(Enumerable.Empty<RepositoryItem>());
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            // The type alone decides equality; the path values are ignored.
            return command is UpdateSystemPathsCommand;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The assignment completes synchronously; StylesheetPath is fed from the field named
            // _styleSheetPath.
            repository.WorkViewGlobals.StylesheetPath = _styleSheetPath;
            repository.WorkViewGlobals.ResourcePath = _resourcePath;
            repository.WorkViewGlobals.ResourceBackupPath = _resourceBackupPath;
            repository.WorkViewGlobals.MobileAppsPath = _mobileAppsPath;
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Each key is the field name without its underscore, for example "styleSheetPath" for
            // _styleSheetPath.
            command.SetProperty("styleSheetPath", _styleSheetPath);
            command.SetProperty("resourcePath", _resourcePath);
            command.SetProperty("resourceBackupPath", _resourceBackupPath);
            command.SetProperty("mobileAppsPath", _mobileAppsPath);

            return Task.FromResult(command);
        }
    }
}
