using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a DeleteTaskList command.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteTaskList, "The delete task list command.")]
	public class DeleteTaskListCommand
		: DeleteCommandLifeCycleScopeBase<WFTaskList>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteTaskListCommand"/> class.
		/// </summary>
		/// <param name="taskList">The task list to be deleted.</param>
		public DeleteTaskListCommand(WFTaskList taskList)
			: base(RepositoryCommandType.DeleteTaskList, string.Empty, taskList)
		{
		}

		/// <summary>
		/// The execute command override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="context">The context.</param>
		/// <param name="taskList">The task list to be deleted.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, WFTaskList taskList,
			CancellationToken cancellation)
		{
			// The cancellation token is passed on, but the serializer ignores it.
			return WFTaskList.DeleteTaskAsync(taskList, cancellation);
		}

		/// <summary>
		/// The serialize command override.
		/// </summary>
		/// <param name="command">The repository command data.</param>
		/// <param name="taskList">The task list to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFTaskList taskList, CancellationToken cancellation)
		{
			await command.AddDataObjectsAsync(taskList);
		}
	}
}
