using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a timer.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteTimer, "The delete timer command.")]
	public class DeleteTimerCommand : DeleteCommandLifeCycleScopeBase<WFTimer>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteTimerCommand"/> class.
		/// </summary>
		/// <param name="timer">The timer object to be deleted.</param>
		public DeleteTimerCommand(WFTimer timer)
			: base(RepositoryCommandType.DeleteTimer, string.Empty, timer)
		{
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="context">The context.</param>
		/// <param name="timer">The timer.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, WFTimer timer,
			CancellationToken cancellation)
		{
			// This delete takes no cancellation token, so the command cannot be cancelled once it
			// starts.
			return WFTimer.DeleteAsync(timer);
		}

		/// <summary>
		/// The serialize command override.
		/// </summary>
		/// <param name="command">The repository command data.</param>
		/// <param name="timer">The timer.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFTimer timer, CancellationToken cancellation)
		{
			// The whole timer object is serialized rather than just an ID, so the server gets the
			// full item data.
			await command.AddDataObjectsAsync(timer);
		}
	}
}
