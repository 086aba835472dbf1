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
	/// Represents a command which will remove an adhoc task from a queue
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.RemoveAdhocTaskFromQueue, lifeCycleScope: CommandScope.LifeCycle)]
	public class RemoveAdhocTaskFromQueueCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFQueue _queue;
		private readonly WFTaskList _adhocTask;

		private ItemID _lifeCycleID;

		/// <summary>
		/// Constructs a RemoveAdhocTaskFromQueueCommand
		/// </summary>
		/// <param name="queue">The queue to remove the adhoc task from</param>
		/// <param name="adhocTask">The adhoc task to be removed</param>
		public RemoveAdhocTaskFromQueueCommand(WFQueue queue, WFTaskList adhocTask)
			: base(RepositoryCommandType.RemoveAdhocTaskFromQueue, CommandScope.LifeCycle)
		{
			_queue = queue;
			_adhocTask = adhocTask;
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

			// Removing either the adhoc task or the queue drops the command, whether or not those
			// items were saved.
			if (removeIDList.Contains(_adhocTask.ID) || (_queue != null && removeIDList.Contains(_queue.ID)))
			{
				return true;
			}

			return false;
		}

		async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The lifecycle is captured before detaching so that LifeCycleID is available for
			// scoping and removal checks.
			WFLifeCycle lifeCycle = await _queue.GetLifeCycleAsync();
			_lifeCycleID = lifeCycle.ID;
			// The cancellation token is not passed, so the detach cannot be cancelled.
			await _queue.DetachAdhocTaskAsync(_adhocTask);
		}

		/// <summary>
		/// Serializes a command to be sent to the server for remote execution
		/// </summary>
		/// <returns>The serialized command data</returns>
		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
			command.SetProperty("TaskListID", Utility.GetItemIDAsPropertyValue(_adhocTask.ID));
			return Task.FromResult(command);
		}
	}
}
