/*
 * Sets six string options in the repository's WorkViewGlobals and sends the same values to the
 * client. The constructor captures the values, ExecuteAsync copies them onto the globals, and
 * SerializeAsync writes them under its own key names. No repository item is touched, so nothing is
 * reported dirty. Any two instances count as equal whatever values they carry.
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
    public class UpdatePerceptiveOptionsCommand : CommandBase, ICommandInternal
    {
        private string _pcApiURL;
        private string _pcApiUserName;
        private string _pcApiPassword;
        private string _pcDefaultViewId;
        private string _pcOpenURL;
        private string _pcAutonamePattern;

        /// <summary>
        /// Values are stored exactly as given, with no check, so null or empty strings pass through
        /// to both the globals and the payload.
        /// </summary>
        public UpdatePerceptiveOptionsCommand(string pcApiURL, string pcApiUserName, string pcApiPassword, string pcDefaultViewId, string pcOpenURL, string pcAutonamePattern)
            : base(RepositoryCommandType.UpdatePerceptiveOptions, CommandScope.None)
        {
            _pcApiURL = pcApiURL;
            _pcApiUserName = pcApiUserName;
            _pcApiPassword = pcApiPassword;
            _pcDefaultViewId = pcDefaultViewId;
            _pcOpenURL = pcOpenURL;
            _pcAutonamePattern = pcAutonamePattern;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only global settings change, so the dirty list is empty rather than naming any item.
            return Task.FromResult<IEnumerable<RepositoryItem>>(Enumerable.Empty<RepositoryItem>());
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            // Equality checks only the type, not the values: a second command of this type matches
            // an earlier one even when its options differ.
            return command is UpdatePerceptiveOptionsCommand;
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through
        /// ICommandInternal. It finishes synchronously and returns a completed task.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            repository.WorkViewGlobals.PCApiURL = _pcApiURL;
            repository.WorkViewGlobals.PCApiUserName = _pcApiUserName;
            repository.WorkViewGlobals.PCApiUserPassword = _pcApiPassword;
            repository.WorkViewGlobals.PCDefaultViewId = _pcDefaultViewId;
            repository.WorkViewGlobals.PCOpenURL = _pcOpenURL;
            repository.WorkViewGlobals.PCAutonamePattern = _pcAutonamePattern;
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Payload keys do not follow the globals' property names. For example, the value
            // stored in PCOpenURL is sent as "pcWebOpenUrl", so adding an option needs a matching
            // key chosen here.
            command.SetProperty("pcAPIUrl", _pcApiURL);
            command.SetProperty("pcAPIUser", _pcApiUserName);
            command.SetProperty("pcAPIPassword", _pcApiPassword);
            command.SetProperty("pcDefaultViewId", _pcDefaultViewId);
            command.SetProperty("pcWebOpenUrl", _pcOpenURL);
            command.SetProperty("pcDefaultAutoNamePattern", _pcAutonamePattern);

            return Task.FromResult(command);
        }
    }
}
