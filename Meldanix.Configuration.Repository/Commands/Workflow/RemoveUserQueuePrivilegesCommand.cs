/*
 * Removes a single user's privileges on a workflow queue as a command scoped to a life cycle.
 * ExecuteAsync reads the queue's life cycle directly from a property, stores its ID, and returns
 * the queue's removal task without awaiting it. LifeCycleID and RemoveDeletedItems use that stored
 * ID once it is set; before that, only the user and queue IDs are checked. GetDirtyItemsAsync
 * marks the queue and its parents, and SerializeAsync writes the queue ID and the user ID.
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
    public class RemoveUserQueuePrivilegesCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly User _user;
        /// <summary>
        /// Assigned in ExecuteAsync and null until then.
        /// </summary>
        private ItemID _lifeCycleID;

        public RemoveUserQueuePrivilegesCommand(WFQueue queue, User user)
            : base(RepositoryCommandType.WorkflowRemoveUserQueuePrivileges, CommandScope.LifeCycle)
        {
            this._queue = queue;
            this._user = user;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(
            CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._queue, cancellation);
        }

        /// <summary>
        /// True if the life cycle, the user or the queue has been removed.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
                return true;
            return removeIDList.Contains(_user.ID) || (this._queue != null && removeIDList.Contains(_queue.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            // The ID comes from the synchronous LifeCycle property, so the method needs no await
            // and returns the removal task itself.
            _lifeCycleID = _queue.LifeCycle.ID;
            // The same queue method used for user groups, here given a user.
            return this._queue.RemoveUserOrGroupQueuePrivilegesAsync(_user);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);
            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(this._queue.ID));
            command.SetProperty("UserID", Utility.GetItemIDAsPropertyValue(this._user.ID));
            return Task.FromResult(command);
        }
    }
}
