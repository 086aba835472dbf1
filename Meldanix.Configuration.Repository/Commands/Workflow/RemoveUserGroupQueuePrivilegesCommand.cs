/*
 * Removes a user group's privileges on a workflow queue as a command scoped to a life cycle.
 * ExecuteAsync first resolves the queue's life cycle and stores its ID, then removes the
 * privileges through the queue. RemoveDeletedItems and LifeCycleID both use that stored ID, so
 * before execution only the group and queue IDs are compared. GetDirtyItemsAsync reports the queue
 * and its parents as changed, and SerializeAsync emits the queue ID and the group ID.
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
    public class RemoveUserGroupQueuePrivilegesCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly UserGroup _userGroup;
        /// <summary>
        /// Filled in by ExecuteAsync; null before the command runs.
        /// </summary>
        private ItemID _lifeCycleID;

        public RemoveUserGroupQueuePrivilegesCommand(WFQueue queue, UserGroup userGroup)
            : base(RepositoryCommandType.WorkflowRemoveUserGroupQueuePrivileges, CommandScope.LifeCycle)
        {
            this._queue = queue;
            this._userGroup = userGroup;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(
            CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._queue, cancellation);
        }

        /// <summary>
        /// Returns true if the life cycle, the user group or the queue has been removed; for
        /// example, a removed-ID list holding only the group's ID yields true.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
                return true;
            return removeIDList.Contains(_userGroup.ID) ||
                   (this._queue != null && removeIDList.Contains(_queue.ID));
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            // The life cycle is resolved first so its ID is already recorded when the privileges
            // are removed.
            var lifeCycle = await this._queue.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle.ID;
            // The same queue method serves both users and groups; here it receives the group.
            await this._queue.RemoveUserOrGroupQueuePrivilegesAsync(_userGroup);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);
            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(this._queue.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(this._userGroup.ID));
            return Task.FromResult(command);
        }
    }
}
