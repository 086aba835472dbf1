/*
 * Attaches a document type to a workflow queue through AttachRespectKeywordDocumentTypeAsync, as a
 * command scoped to a life cycle. Execution looks up the queue's life cycle and keeps its ID for
 * LifeCycleID and the deletion check. Serialization looks the life cycle up again and sends its ID
 * along with the queue and document type IDs.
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
    public class AddDocumentTypeToQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly DocumentType _documentType;
        /// <summary>
        /// Null until ExecuteAsync runs; LifeCycleID and RemoveDeletedItems both read it.
        /// </summary>
        private ItemID _lifeCycleID;


        [ExcludeFromTargetCoverage]
        public AddDocumentTypeToQueueCommand(WFQueue queue, DocumentType documentType)
            : base(RepositoryCommandType.AddDocumentTypeToQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _documentType = documentType;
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
            // _queue is not null-checked here, so the queue must be set whenever this runs.
            return removeIDList.Contains(_queue.ID) || removeIDList.Contains(_documentType.ID);
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;
            await _queue.AttachRespectKeywordDocumentTypeAsync(_documentType, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);

            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            command.SetProperty("DocumentTypeID", Utility.GetItemIDAsPropertyValue(_documentType.ID));
            // The ID is fetched fresh from the queue rather than taken from _lifeCycleID, so this
            // line does not need ExecuteAsync to have run.
            command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue((await _queue.GetLifeCycleAsync()).ID));
            return command;
        }
    }
}
