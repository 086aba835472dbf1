/*
 * Wraps detaching a timer from a workflow queue as a life-cycle-scoped command. ExecuteAsync,
 * reachable only through ICommandInternal, awaits the queue's life cycle, stores its ID for
 * LifeCycleID and then awaits the detach. SerializeAsync adds the timer itself as a data object
 * rather than only its ID. It also writes the queue's DatabaseID as QueueID.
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

    public class RemoveTimerFromQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly WFTimer _timer;
        /// <summary>
        /// Null until ExecuteAsync has run.
        /// </summary>
        private ItemID _lifeCycleID;

        public RemoveTimerFromQueueCommand(WFQueue queue, WFTimer timer)
            : base(RepositoryCommandType.RemoveTimerFromQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _timer = timer;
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
            // The checks run from life cycle to timer to queue, and the first match returns true.
            // If none match, the method falls through to false.
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID)) return true;
            if (removeIDList.Contains(_timer.ID)) return true;
            if ((_queue != null) && removeIDList.Contains(_queue.ID)) return true;
            return false;
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _queue.GetLifeCycleAsync(); 
            // Stored before the detach is awaited, so LifeCycleID is set even if the detach
            // throws.
            _lifeCycleID = lifeCycle.ID;
            await _queue.DetachTimerAsync(_timer);
        }
        
        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_timer);
            // Writes DatabaseID directly rather than going through
            // Utility.GetItemIDAsPropertyValue.
            command.SetProperty("QueueID", _queue.ID.DatabaseID);

            return command;
        }
    }
}
