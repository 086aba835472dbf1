using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a window title.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteWindowTitle, "The DeleteWindowTitle command.")]
	public class DeleteWindowTitleCommand
		: DeleteCommandBase<WFWindowTitle>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteWindowTitleCommand"/> class.
		/// </summary>
		/// <param name="windowTitle">The window title to be deleted.</param>
		public DeleteWindowTitleCommand(WFWindowTitle windowTitle) : base(RepositoryCommandType.DeleteWindowTitle, string.Empty, windowTitle)
		{
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="windowTitle">The window title.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, WFWindowTitle windowTitle, CancellationToken cancellation)
		{
			// Window titles use DeleteCommandBase, so this command has no lifecycle scope.
			return WFWindowTitle.DeleteAsync(windowTitle);
		}

		/// <summary>
		/// The serialize command override.
		/// </summary>
		/// <param name="command">The repository command data.</param>
		/// <param name="windowTitle">The window title.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFWindowTitle windowTitle, CancellationToken cancellation)
		{
			await command.AddDataObjectsAsync(windowTitle);
		}
	}
}
