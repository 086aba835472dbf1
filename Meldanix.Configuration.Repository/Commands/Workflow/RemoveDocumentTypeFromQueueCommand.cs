using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to remove a document type from the queue
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.RemoveDocumentTypeFromQueue, lifeCycleScope: CommandScope.LifeCycle)]
	public class RemoveDocumentTypeFromQueueCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFQueue _queue;
		private readonly DocumentType _documentType;

		private ItemID _lifeCycleID;

		/// <summary>
		/// Constructs a RemoveDocumentTypeFromQueueCommand
		/// </summary>
		/// <param name="queue">The queue to remove the document type from</param>
		/// <param name="documentType">The document type to be removed</param> 
		public RemoveDocumentTypeFromQueueCommand(WFQueue queue, DocumentType documentType)
			: base(RepositoryCommandType.RemoveDocumentTypeFromQueue, CommandScope.LifeCycle)
		{
			_queue = queue;
			_documentType = documentType;
		}

		/// <summary>
		/// Gets the lifecycle ID that this command belongs to
		/// </summary>
		public override ItemID LifeCycleID => _lifeCycleID;

		/// <summary>
		/// Retrieves the phantom items that wrap the objects this command is effecting
		/// </summary>
		/// <param name="cancellation">The cancellation token to cancel the current long running processes</param>
		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_queue, cancellation);
		}

		/// <summary>
		/// Removes the items that have been deleted as a result of this command
		/// </summary>
		/// <param name="removeIDList">The ItemIDs that no longer need to be tracked</param>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
			{
				return true;
			}
			// Removing the queue, the lifecycle or the document type drops this command.
			return removeIDList.Contains(_queue.ID) || removeIDList.Contains(_documentType.ID);
		}

		async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			WFLifeCycle lifeCycle = await _queue.GetLifeCycleAsync();
			_lifeCycleID = lifeCycle.ID;
			// The lifecycle ID is stored before the detach, matching the other queue commands.
			await _queue.DetachRespectKeywordDocumentTypeAsync(_documentType);
		}

		/// <summary>
		/// Serializes a command to be sent to the server for remote execution
		/// </summary>
		/// <returns>The serialized command data</returns>
		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
			command.SetProperty("DocumentTypeID", Utility.GetItemIDAsPropertyValue(_documentType.ID));
			// The lifecycle is fetched again at serialize time, not taken from _lifeCycleID. It
			// therefore works even if ExecuteAsync has not run, but it reflects the queue's
			// lifecycle at that later moment.
			command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue((await _queue.GetLifeCycleAsync()).ID));
			return command;
		}
	}
}
