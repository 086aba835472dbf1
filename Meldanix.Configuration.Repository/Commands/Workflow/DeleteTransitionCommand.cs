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
	/// Represents a command to delete a lifecycle transition
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteTransition, lifeCycleScope: CommandScope.LifeCycle)]
	public class DeleteTransitionCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFQueue _fromQueue;
		private readonly WFQueue _toQueue;

		/// <summary>
		/// Both fields stay unset until ExecuteAsync runs. GetDeletedItems, RemoveDeletedItems and
		/// SerializeAsync read _transition and must only be called after execution.
		/// </summary>
		private WFTransition _transition;
		private ItemID _lifeCycleID;

		/// <summary>
		/// Constructs a command which will delete the specified transition from the specified queue
		/// </summary>
		/// <param name="fromQueue">The queue to delete the transition from</param>
		/// <param name="toQueue">The queue that the transition points to and will be deleted.</param>
		public DeleteTransitionCommand(WFQueue fromQueue, WFQueue toQueue)
			: base(RepositoryCommandType.DeleteTransition, CommandScope.LifeCycle)
		{
			_fromQueue = fromQueue;
			_toQueue = toQueue;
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
			// Only the source queue is marked dirty, because that is where the transition is
			// stored.
			return ReturnItemAndParentsAsync(_fromQueue, cancellation);
		}

		/// <summary>
		/// Gets the items deleted as result of this command
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			yield return _transition.ID;
		}

		/// <summary>
		/// Removes the items that have been deleted as a result of this command
		/// </summary>
		/// <param name="removeIDList">The ItemIDs that no longer need to be tracked</param>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The lifecycle ID is only known after execution, so it is null until then and
			// skipped.
			if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
			{
				return true;
			}

			if (removeIDList.Contains(_transition.ID) && !_transition.ID.IsSaved)
			{
				return true;
			}

			// Removing either end queue makes the transition meaningless, so the command is
			// dropped.
			if (removeIDList.Contains(_fromQueue.ID) || removeIDList.Contains(_toQueue.ID))
			{
				return true;
			}
			return false;
		}

		async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The lifecycle is captured before the transition is removed so that LifeCycleID is
			// set for scoping.
			WFLifeCycle lifeCycle = await _fromQueue.GetLifeCycleAsync(cancellation);
			_lifeCycleID = lifeCycle.ID;
			// The transition that was removed is kept so it can be reported as deleted and
			// serialized.
			_transition = await _fromQueue.DeleteTransitionToQueueAsync(_toQueue, cancellation);
		}

		/// <summary>
		/// Serializes a command to be sent to the server for remote execution
		/// </summary>
		/// <returns>The serialized command data</returns>
		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			await command.AddDataObjectsAsync(_transition);
			return command;
		}

	}
}
