/*
 * Wraps detaching a workflow event from a workflow queue as a command scoped to a life cycle.
 * ExecuteAsync, reachable only through ICommandInternal, first awaits the queue's life cycle to
 * record its ID and then awaits the detach. LifeCycleID returns that recorded ID, so it is null
 * before execution. RemoveDeletedItems reports true when the recorded life cycle or the queue is
 * in the deleted list, and SerializeAsync sends the queue and event IDs.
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

    public class RemoveEventFromQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly WFEvent _wfEvent;
        /// <summary>
        /// Filled by ExecuteAsync from the queue's life cycle, and null until then.
        /// </summary>
        private ItemID _lifeCycleID;

        /// <summary>
        /// The public constructor for the command.
        /// </summary>
        /// <param name="queue">The queue the event is detached from.</param>
        /// <param name="wfevent">The workflow event to be removed.</param>
        public RemoveEventFromQueueCommand(WFQueue queue, WFEvent wfevent)
            : base(RepositoryCommandType.RemoveEventFromQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _wfEvent = wfevent;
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
            // Before execution _lifeCycleID is null, so this check is skipped and only the queue
            // test is left. The event's ID is not checked.
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID)) return true;
            if ((_queue != null) && removeIDList.Contains(_queue.ID)) return true;
            return false;
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _queue.GetLifeCycleAsync(); 
            // Stored before the detach is awaited, so it stays set even if the detach throws.
            _lifeCycleID = lifeCycle.ID;
            await _queue.DetachWorkflowEventAsync(_wfEvent);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            command.SetProperty("EventID", Utility.GetItemIDAsPropertyValue(_wfEvent.ID));

            return Task.FromResult(command);
        }
    }
}
