/*
 * Wraps detaching an inbox filter, held as a plain RepositoryItem, from a workflow queue as a
 * life-cycle-scoped command. ExecuteAsync, reachable only through ICommandInternal, awaits the
 * queue's life cycle, stores its ID for LifeCycleID and then awaits the detach. SerializeAsync
 * fetches the life cycle again to write its content type next to the queue and filter IDs.
 * Serializing therefore costs an extra await and does not rely on ExecuteAsync having run.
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

    /// <summary>
    /// This command can be used to remove an exisiting inoxFilter instance from a WFQueue.
    /// </summary>
    public class RemoveInboxFilterFromQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        /// <summary>
        /// Typed as RepositoryItem rather than a workflow type, and only its ID is read in this
        /// class.
        /// </summary>
        private readonly RepositoryItem _inboxFilter;
        private ItemID _lifeCycleID;

        public RemoveInboxFilterFromQueueCommand(WFQueue queue, RepositoryItem inboxFilter)
            : base(RepositoryCommandType.RemoveInboxFilterFromQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _inboxFilter = inboxFilter;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation); // Return both itself and the LifeCycle
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID))
                return true;

            // With no recorded life cycle this expression decides alone. For example, a list
            // holding the filter's ID gives true before the queue is looked at, since ||
            // short-circuits.
            return removeIDList.Contains(_inboxFilter.ID) ||
                ((_queue != null) && removeIDList.Contains(_queue.ID));
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _queue.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle.ID;

            await _queue.DetachInboxFilterAsync(_inboxFilter);
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            var queueLifeCycle = await _queue.GetLifeCycleAsync();
            // The enum is cast to int so the property carries its numeric value.
            command.SetProperty("ContentType", (int)queueLifeCycle.ContentType);

            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            command.SetProperty("FilterID", Utility.GetItemIDAsPropertyValue(_inboxFilter.ID));

            return command;
        }
    }
}
