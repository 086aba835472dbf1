using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents the DeleteLoadBalancingWorkTaskList command.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteLoadBalancingWorkTaskList, "The GetLoadBalancingWorkTaskList command")]
	public class DeleteLoadBalancingWorkTaskListCommand
		: DeleteCommandLifeCycleScopeBase<WFQueue>, ICommandInternal
	{
		private readonly WFQueue _queue;
		private readonly WFTaskList _taskList;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteLoadBalancingWorkTaskListCommand"/> class.
		/// </summary>
		/// <param name="queue"> Queue to be deleted.</param>
		public DeleteLoadBalancingWorkTaskListCommand(WFQueue queue)
			: base(RepositoryCommandType.DeleteLoadBalancingWorkTaskList, "QueueID", queue)
		{
			_queue = queue;
			// The task list is fetched once, when the command is built, and kept for later.
			// GetDeletedItems and serialization report that instance even if the queue's
			// load-balancing list changes before execution.
			_taskList = AsyncUtils.RunSynchronously(() => _queue.GetLoadBalancingWorkAsync(CancellationToken.None));
		}

		/// <summary>
		/// Returns all the items deleted as a result of this command.
		/// </summary>
		/// <returns>An enumerable of ItemID objects.</returns>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			yield return _taskList.ID;
		}

		/// <summary>
		/// Removes the deleted items from the repository working set and tracker.
		/// </summary>
		/// <param name="removeIDList">The ItemID's that need to be removed.</param>
		/// <returns>True if the item(s) need to be removed, false if not.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The lifecycle ID is read from the task list and may be null. The null check avoids
			// looking for a null entry in the removal list.
			if (_taskList.LifeCycleID != null && removeIDList.Contains(_taskList.LifeCycleID))
			{
				return true;
			}

			// Removing the task list drops the command only while the list is unsaved. A saved
			// list still needs the server delete.
			if (removeIDList.Contains(_taskList.ID) && !_taskList.ID.IsSaved)
			{
				return true;
			}

			// If the owning queue is removed, this command goes with it.
			if (_queue != null && removeIDList.Contains(_queue.ID))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="context">The execute command context.</param>
		/// <param name="repositoryItem">The repository item.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns> The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, WFQueue repositoryItem, CancellationToken cancellation)
		{
			return _queue.DeleteLoadBalancingWorkTaskListAsync(cancellation);
		}

		/// <summary>
		/// Serializes the command override.
		/// </summary>
		/// <param name="command">The repository command data.</param>
		/// <param name="repositoryItem">The repository item.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task SerializeOverrideAsync(RepositoryCommandData command, WFQueue repositoryItem, CancellationToken cancellation)
		{
			// The queue ID is written by the base class under "QueueID". Only the task list ID is
			// added here.
			command.SetProperty("TaskListID", Utility.GetItemIDAsPropertyValue(_taskList.ID));
			return Task.CompletedTask;
		}
	}
}
