using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Gives a user group access to an API task. The scope is None, so no life cycle is tied to
    /// this command.
    /// </summary>
    public class AddUserGroupToApiTaskCommand : CommandBase, ICommandInternal
    {
        private readonly WFApiTask _apiTask = null;
        private readonly UserGroup _userGroup = null;

        public AddUserGroupToApiTaskCommand(WFApiTask apiTask, UserGroup userGroup)
            : base(RepositoryCommandType.AddUserGroupToApiTask, CommandScope.None)
        {
            _apiTask = apiTask;
            _userGroup = userGroup;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_apiTask, cancellation);
        }

        /// <summary>
        /// Only _apiTask is null-checked. _userGroup is dereferenced directly, so it must be
        /// non-null.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_userGroup.ID) || (_apiTask != null && removeIDList.Contains(_apiTask.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _apiTask.AttachUserGroupAsync(_userGroup, cancellation);
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            //Don't use WriteDataObject here, instead, use SetProperty.
            //AddUserGroupTo<NAME>Command serialize different than AddUserTo<NAME>Command!
            //This difference exists because of an issue discovered during a timer command deserialization.
            //Serializing two lifecycle items (timer, tasklist), tasklist calls into the action and userform, and because timers execute before 
            // userforms and actions the timer command will default to the previous properties and could break the repository.
            command.SetProperty("ApiTaskID", Utility.GetItemIDAsPropertyValue(_apiTask.ID));
            // Only the two IDs are sent. The data objects themselves are not written.
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return command;
        }
    }
}
