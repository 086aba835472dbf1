using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="SAPContentServer"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteSAPContentServerCommand : DeleteCommandBase<Items.SAPContentServer>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="SAPContentServer"/>.
		/// </summary>
		/// <param name="server">The <see cref="SAPContentServer"/> to remove.</param>
		public DeleteSAPContentServerCommand(Items.SAPContentServer server)
			: base(RepositoryCommandType.DeleteSAPContentServer, string.Empty, server)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="SAPContentServer"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="SAPContentServer"/>.</param>
		/// <param name="server">The <see cref="SAPContentServer"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, Items.SAPContentServer server, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.SAPContentServer.DeleteAsync(server);
		}

		/// <summary>
		/// Serializes the <see cref="SAPContentServer"/> to remove into the command data.
		/// </summary>
		/// <param name="server">The <see cref="SAPContentServer"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.SAPContentServer server, CancellationToken cancellation)
		{
			// The server object is sent whole, since the empty property name leaves out an ID
			// property.
			await command.AddDataObjectsAsync(server);
		}
		#endregion
	}
}
