/*
 * Removes a user group from a workflow task list as a command scoped to a life cycle. ExecuteAsync
 * looks up the task list's life cycle, keeps its ID, and then detaches the group. That stored ID
 * feeds LifeCycleID and the deletion check in RemoveDeletedItems, both of which see null before
 * execution. GetDirtyItemsAsync reports the task list and its parents, and SerializeAsync writes
 * the task list and group IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class RemoveUserGroupFromTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _taskList;
        private readonly UserGroup _userGroup;
        /// <summary>
        /// Written by ExecuteAsync; stays null if the task list has no life cycle, because of the
        /// null-conditional read.
        /// </summary>
        private ItemID _lifeCycleID;
        public RemoveUserGroupFromTaskListCommand(WFTaskList taskList, UserGroup userGroup)
            : base(RepositoryCommandType.WorkflowRemoveUserGroupFromTaskList, CommandScope.LifeCycle)
        {
            _taskList = taskList;
            _userGroup = userGroup;
        }
        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(
            CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_taskList, cancellation);
        }

        /// <summary>
        /// True when the life cycle, the task list or the user group is in the removed list; with
        /// no stored life cycle only the last two are checked.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
                return true;
            return removeIDList.Contains(_taskList.ID) || removeIDList.Contains(_userGroup.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            var lifeCycle = await _taskList.GetLifeCycleAsync();
            // A task list without a life cycle leaves the ID null instead of failing, and the
            // detach still runs.
            _lifeCycleID = lifeCycle?.ID;
            await _taskList.DetachUserGroupAsync(_userGroup);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("TaskListID",
                Utility.GetItemIDAsPropertyValue(_taskList.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult(command);
        }
    }
}
