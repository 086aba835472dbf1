using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a lifecycle
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteLifeCycle, lifeCycleScope: CommandScope.LifeCycle)]
	public class DeleteLifeCycleCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFLifeCycle _lifeCycle;

		/// <summary>
		/// Constructs a command which will delete the specified lifecycle
		/// </summary>
		/// <param name="lifeCycle">The lifecycle to delete</param>
		public DeleteLifeCycleCommand(WFLifeCycle lifeCycle)
			: base(RepositoryCommandType.DeleteLifeCycle, CommandScope.LifeCycle)
		{
			_lifeCycle = lifeCycle;
		}

		/// <summary>
		/// The lifecycle to delete
		/// </summary>
		public WFLifeCycle LifeCycle => _lifeCycle;

		/// <summary>
		/// Gets the ID of the lifecyle being deleted
		/// </summary>
		public override ItemID LifeCycleID => _lifeCycle.ID;

		/// <summary>
		/// Retrieves the phantom items that wrap the objects this command is effecting
		/// </summary>
		/// <param name="cancellation">The cancellation token to cancel the current long running processes</param>
		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Marks the lifecycle and its parents dirty, so the parents are saved along with the
			// deletion.
			return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
		}

		/// <summary>
		/// Gets the items deleted as result of this command
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			// Only the lifecycle itself is reported as deleted here. Any queues or other items
			// inside it are not listed.
			yield return _lifeCycle.ID;
		}

		/// <summary>
		/// Removes the items that have been deleted as a result of this command
		/// </summary>
		/// <param name="removeIDList">The ItemIDs that no longer need to be tracked</param>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// A command for a lifecycle that was never saved can be dropped outright when that
			// lifecycle leaves tracking, because the server has nothing to delete. A saved
			// lifecycle keeps the command so the delete still reaches the server.
			if (removeIDList.Contains(_lifeCycle.ID) && !_lifeCycle.ID.IsSaved)
			{
				return true;
			}

			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return WFLifeCycle.DeleteAsync(_lifeCycle, cancellation);
		}

		/// <summary>
		/// Serializes a command to be sent to the server for remote execution
		/// </summary>
		/// <returns>The serialized command data</returns>
		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			// The server finds the lifecycle by ID alone, so the ID must still be valid when the
			// command is serialized.
			command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
			return Task.FromResult(command);
		}

	}
}
