using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a shape from a lifecycle
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteShapeFromLifeCycle, lifeCycleScope: CommandScope.LifeCycle)]
	public class DeleteShapeFromLifeCycleCommand
		: CommandBase, ICommandInternal
	{
		private readonly WFLifeCycle _lifeCycle;
		private readonly LifeCycleShapeBase _shape;

		/// <summary>
		/// Constructs a command which will delete the specified shape from the specified lifecycle
		/// </summary>
		/// <param name="lifeCycle">The lifecycle to delete the shape from</param>
		/// <param name="shape">The shape to delete from the lifecycle</param>
		public DeleteShapeFromLifeCycleCommand(WFLifeCycle lifeCycle, LifeCycleShapeBase shape)
			: base(RepositoryCommandType.DeleteShapeFromLifeCycle, CommandScope.LifeCycle)
		{
			_lifeCycle = lifeCycle;
			_shape = shape;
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
			return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
		}

		/// <summary>
		/// Gets the items deleted as result of this command
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			// No item IDs are reported, so the shape is never passed to other commands'
			// RemoveDeletedItems checks.
			yield break;
		}

		/// <summary>
		/// Removes the items that have been deleted as a result of this command
		/// </summary>
		/// <param name="removeIDList">The ItemIDs that no longer need to be tracked</param>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The shape's ID is not checked. Only removal of the lifecycle drops this command.
			return removeIDList.Contains(_lifeCycle.ID);
		}

		/// <summary>
		/// Runs synchronously on the local lifecycle and finishes at once. Nothing here is awaited,
		/// so the cancellation token is not used.
		/// </summary>
		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			_lifeCycle.DeleteShape(_shape);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Serializes a command to be sent to the server for remote execution
		/// </summary>
		/// <returns>The serialized command data</returns>
		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
			command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
			// Both IDs are sent, since the server needs the lifecycle to find the shape.
			command.SetProperty("ShapeID", Utility.GetItemIDAsPropertyValue(_shape.ID));
			return Task.FromResult(command);
		}
	}
}
