using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command which will remove a config user group from a workflow lifecycle
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.RemoveConfigUserGroupFromLifeCycle, lifeCycleScope: CommandScope.LifeCycle)]
	public class RemoveConfigUserGroupFromLifeCycleCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFLifeCycle _lifeCycle;
		private readonly UserGroup _userGroup;

		/// <summary>
		/// Constructs a RemoveConfigUserGroupFromLifeCycleCommand
		/// </summary>
		/// <param name="lifeCycle">The lifecycle to remove the config user group from</param>
		/// <param name="userGroup">The config user group to be removed</param>
		public RemoveConfigUserGroupFromLifeCycleCommand(WFLifeCycle lifeCycle, UserGroup userGroup)
			: base(RepositoryCommandType.RemoveConfigUserGroupFromLifeCycle, CommandScope.LifeCycle)
		{
			_lifeCycle = lifeCycle;
			_userGroup = userGroup;
		}

		/// <summary>
		/// Gets the lifecycle ID that this command belongs to
		/// </summary>
		public override ItemID LifeCycleID => _lifeCycle.ID;

		/// <summary>
		/// Retrieves the phantom items that wrap the objects this command is effecting
		/// </summary>
		/// <param name="cancellation">The cancellation token to cancel the current long running processes</param>
		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Only the lifecycle and its parents are marked dirty. The user group itself is not
			// changed.
			return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
		}

		/// <summary>
		/// Removes the items that have been deleted as a result of this command
		/// </summary>
		/// <param name="removeIDList">The ItemIDs that no longer need to be tracked</param>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// _lifeCycle is dereferenced without a check in LifeCycleID, so this null check only
			// guards this method.
			if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
			{
				return true;
			}

			// If the user group is removed elsewhere, there is nothing left to detach.
			if (removeIDList.Contains(_userGroup.ID))
			{
				return true;
			}

			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// Only the link between lifecycle and group is removed. The group itself is not
			// deleted.
			return _lifeCycle.DetachConfigUserGroupAsync(_userGroup);
		}

		/// <summary>
		/// Serializes a command to be sent to the server for remote execution
		/// </summary>
		/// <returns>The serialized command data</returns>
		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
			command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
			return Task.FromResult(command);
		}
	}
}
