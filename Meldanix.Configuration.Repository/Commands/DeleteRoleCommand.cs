using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="Role"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteRoleCommand : DeleteCommandBase<Items.Role>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="Role"/>.
		/// </summary>
		/// <param name="role">The type of <see cref="Role"/> to remove.</param>
		public DeleteRoleCommand(Items.Role role)
			: base(RepositoryCommandType.DeleteRole, string.Empty, role)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="Role"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="Items.Role" />.</param>
		/// <param name="role">The <see cref="Role"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, Role role, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.Role.DeleteAsync(role);
		}

		/// <summary>
		/// Serializes the role to remove into the command data.
		/// </summary>
		/// <param name="role">The <see cref="Role"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.Role role, CancellationToken cancellation)
		{
			// The role object is sent whole, since no ID property is written for this command.
			await command.AddDataObjectsAsync(role);
		}
		#endregion
	}
}
