/*
 * Attaches an inbox filter, held as a plain RepositoryItem, to a workflow queue, as a command
 * scoped to a life cycle. Execution captures the queue's life cycle ID before attaching, and that
 * ID drives LifeCycleID and the first deletion check. Serialization looks up the life cycle again
 * and sends its content type as a number, next to the queue and filter IDs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddInboxFilterToQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        /// <summary>
        /// Typed only as RepositoryItem; this command uses only its ID and passes it to the attach
        /// call.
        /// </summary>
        private readonly RepositoryItem _inboxFilter;
        private ItemID _lifeCycleID;


        [ExcludeFromTargetCoverage]
        public AddInboxFilterToQueueCommand(WFQueue queue, RepositoryItem inboxFilter)
            : base(RepositoryCommandType.AddInboxFilterToQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _inboxFilter = inboxFilter;
        }


        public override ItemID LifeCycleID
        {
            [ExcludeFromTargetCoverage]
            get
            {
                return _lifeCycleID;
            }
        }


        [ExcludeFromTargetCoverage]
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            // The filter is tested first. The queue test is guarded against null, but the filter
            // test is not.
            return removeIDList.Contains(_inboxFilter.ID) || (_queue != null && removeIDList.Contains(_queue.ID));
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;
            await _queue.AttachInboxFilterAsync(_inboxFilter, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            var lifeCycle = await _queue.GetLifeCycleAsync();
            // The content type enum is cast to long, so the payload carries its numeric value
            // rather than its name.
            data.SetProperty("ContentType", (long)lifeCycle.ContentType);
            data.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            data.SetProperty("FilterID", Utility.GetItemIDAsPropertyValue(_inboxFilter.ID));
            return data;
        }
    }
}
