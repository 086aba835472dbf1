using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a system task object.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteSystemTask, "The delete system task command.")]
	public class DeleteSystemTaskCommand : DeleteCommandBase<WFTaskList>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteSystemTaskCommand"/> class.
		/// </summary>
		/// <param name="systemTask">The system task to be deleted.</param>
		public DeleteSystemTaskCommand(WFTaskList systemTask)
			: base(RepositoryCommandType.DeleteSystemTask, "SystemTaskID", systemTask)
		{
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="systemTask">The system task.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, WFTaskList systemTask,
			CancellationToken cancellation)
		{
			// System tasks use their own deletion path rather than DeleteTaskAsync. They use
			// DeleteCommandBase, not the lifecycle-scoped base.
			return WFTaskList.DeleteSystemTaskAsync(systemTask, cancellation);
		}
	}
}
