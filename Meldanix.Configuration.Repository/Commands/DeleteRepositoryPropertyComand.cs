using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.Workflow;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="WFRepositoryValue"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteRepositoryPropertyComand : DeleteCommandBase<WFRepositoryValue>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="WFRepositoryValue"/>.
		/// </summary>
		/// <param name="repValue">The <see cref="WFRepositoryValue"/> to remove.</param>
		public DeleteRepositoryPropertyComand(WFRepositoryValue repValue)
			: base(RepositoryCommandType.DeleteRepositoryProperty, string.Empty, repValue)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="WFRepositoryValue"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="WFRepositoryValue"/>.</param>
		/// <param name="repValue">The <see cref="WFRepositoryValue"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, WFRepositoryValue repValue, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.Workflow.WFRepositoryValue.DeleteAsync(repValue);
		}

		/// <summary>
		/// Serializes the <see cref="WFRepositoryValue"/> to remove into the command data.
		/// </summary>
		/// <param name="repValue">The <see cref="WFRepositoryValue"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFRepositoryValue repValue, CancellationToken cancellation)
		{
			// The value is sent as a data object, because the empty ID property name leaves out
			// the ID.
			await command.AddDataObjectsAsync(repValue);
		}
		#endregion
	}
}
