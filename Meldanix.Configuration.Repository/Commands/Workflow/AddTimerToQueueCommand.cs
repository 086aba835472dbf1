/*
 * Attaches an existing timer to a queue. The life cycle ID is not known at construction;
 * ExecuteAsync gets it from the queue. Until then LifeCycleID is null, and RemoveDeletedItems
 * skips the life-cycle check. The queue and its parents are reported as dirty. Serialization sends
 * the timer's data objects plus the queue's database ID.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddTimerToQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue = null;
        private readonly WFTimer _timer = null;
        /// <summary>
        /// Set by ExecuteAsync from the queue's life cycle; null before execution.
        /// </summary>
        private ItemID _lifeCycleID = null;

        public AddTimerToQueueCommand(WFQueue queue, WFTimer timer)
            : base(RepositoryCommandType.AddTimerToQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _timer = timer;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_timer.ID) || (_queue != null && removeIDList.Contains(_queue.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteAsync();

            async Task ExecuteAsync()
            {
                // The life cycle ID is recorded before attaching, so LifeCycleID is set even if
                // the attach step throws.
                _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;
                await _queue.AttachTimerAsync(_timer, cancellation);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_timer).ConfigureAwait(false);
            command.SetProperty("QueueID", _queue.ID.DatabaseID);
            return command;
        }
    }
}
