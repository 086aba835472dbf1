/*
 * Wraps detaching a user group from a workflow API task as a command. It is created with
 * CommandScope.None, keeps no life cycle ID and does not override LifeCycleID. ExecuteAsync,
 * reachable only through ICommandInternal, just awaits the task's detach with the cancellation
 * token. RemoveDeletedItems reports true when the user group or the API task is in the deleted
 * list, and SerializeAsync writes both IDs.
 */
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Configuration.Repository.Items.Workflow;

    /// <summary>
    /// This command can be used to remove an exisiting UserGroup instance from a WFApiTask.
    /// </summary>
    public class RemoveUserGroupFromApiTaskCommand : CommandBase, ICommandInternal
    {
        private readonly WFApiTask _apiTask;
        private readonly UserGroup _userGroup;

        public RemoveUserGroupFromApiTaskCommand(WFApiTask apiTask, UserGroup userGroup)
            : base(RepositoryCommandType.RemoveUserGroupFromApiTask, CommandScope.None)
        {
            _apiTask = apiTask;
            _userGroup = userGroup;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_apiTask, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The user group is tested first and || short-circuits, so a list holding its ID gives
            // true without reading the task. The task test is guarded against a null task.
            return removeIDList.Contains(_userGroup.ID) || ((_apiTask != null) && removeIDList.Contains(_apiTask.ID));
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            await _apiTask.DetachUserGroupAsync(_userGroup, cancellation);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty(
                "ApiTaskID", Utility.GetItemIDAsPropertyValue(_apiTask.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));

            return Task.FromResult(command);
        }
    }
}
