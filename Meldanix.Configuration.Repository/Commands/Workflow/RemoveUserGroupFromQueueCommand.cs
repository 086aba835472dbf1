/*
 * Removes a user group from a workflow queue as a command scoped to a life cycle. ExecuteAsync
 * first looks up the queue's life cycle and stores its ID, then detaches the group from the queue.
 * LifeCycleID and RemoveDeletedItems read that stored ID, so before execution they see null and
 * only the queue and group IDs are checked. GetDirtyItemsAsync reports the queue and its parents
 * as changed, and SerializeAsync sends the queue and group IDs.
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
    public class RemoveUserGroupFromQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly UserGroup _userGroup;
        /// <summary>
        /// Set only by ExecuteAsync and null until then, so LifeCycleID returns null for a command
        /// that has not run.
        /// </summary>
        private ItemID _lifeCycleID;
        public RemoveUserGroupFromQueueCommand(WFQueue queue, UserGroup userGroup)
            : base(RepositoryCommandType.WorkflowRemoveUserGroupFromQueue, CommandScope.LifeCycle)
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
        /// Returns true when the queue's life cycle, the user group or the queue is among the
        /// removed IDs; the life cycle check is skipped until ExecuteAsync has stored its ID.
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
            // The life cycle is read before the detach call so that its ID is already stored when
            // the detach runs.
            var lifeCycle = await this._queue.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle.ID;
            await this._queue.DetachUserGroupAsync(_userGroup, cancellation);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);
            // Both IDs go through the same helper, giving the property values used by the other
            // workflow commands.
            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(this._queue.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(this._userGroup.ID));
            return Task.FromResult(command);
        }
    }
}
