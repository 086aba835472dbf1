using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a workflow event.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteWorkflowEvent, "The delete workflow event command.")]
	public class DeleteWorkflowEventCommand
		: DeleteCommandBase<WFEvent>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteWorkflowEventCommand"/> class.
		/// </summary>
		/// <param name="wfevent">The workflow event to be deleted.</param>
		public DeleteWorkflowEventCommand(WFEvent wfevent)
			: base(RepositoryCommandType.DeleteWorkflowEvent, "EventID", wfevent)
		{
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="wfevent">The workflow event.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, WFEvent wfevent,
			CancellationToken cancellation)
		{
			// Events are not lifecycle-scoped. The ID goes out under "EventID" through the base
			// class.
			return WFEvent.DeleteAsync(wfevent, cancellation);
		}
	}
}
