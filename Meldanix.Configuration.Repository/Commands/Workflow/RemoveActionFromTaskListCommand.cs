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
	/// Represents the RemoveActionFromTaskList command.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.RemoveActionFromTaskList, "The RemoveActionFromTaskList command.")]
	public class RemoveActionFromTaskListCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFTaskList _parentTaskList;
		/// <summary>
		/// The action is assigned only in the constructor.
		/// </summary>
		private WFAction _action;

		private ItemID _lifeCycleID;

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveActionFromTaskListCommand"/> class.
		/// </summary>
		/// <param name="parentTaskList">The parent task list.</param>
		/// <param name="action">The action to be removed from the TaskList.</param>
		public RemoveActionFromTaskListCommand(WFTaskList parentTaskList, WFAction action)
			: base(RepositoryCommandType.RemoveActionFromTaskList, CommandScope.LifeCycle)
		{
			_parentTaskList = parentTaskList;
			_action = action;
		}

		/// <summary>
		/// Gets the lifecycle ID.
		/// </summary>
		public override ItemID LifeCycleID => _lifeCycleID;

		/// <summary>
		/// The get dirty items.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
		}

		/// <summary>
		/// The remove deleted items.
		/// </summary>
		/// <param name="removeIDList">The remove ID list.</param>
		/// <returns>Whether the item should be removed.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
			{
				return true;
			}

			// The task list is checked for null here, but ExecuteAsync and SerializeAsync
			// dereference it without a check.
			if (_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID))
			{
				return true;
			}

			// An action that is removed anywhere makes detaching it pointless, whether or not the
			// action was saved.
			if (removeIDList.Contains(_action.ID))
			{
				return true;
			}

			return false;
		}

		async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The TaskList might be deleted after this action is detached from it 
			WFLifeCycle lifeCycle = await _parentTaskList.GetLifeCycleAsync();
			// The null-conditional leaves the lifecycle ID null when the task list has no
			// lifecycle, and that case is then ignored in RemoveDeletedItems.
			_lifeCycleID = lifeCycle?.ID;
			await _parentTaskList.DetachTaskAsync(_action, cancellation);
		}

		/// <summary>
		/// The serialize override.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			command.SetProperty("ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
			command.SetProperty("ActionID", Utility.GetItemIDAsPropertyValue(_action.ID));
			return Task.FromResult(command);
		}
	}
}
