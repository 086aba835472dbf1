using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="WebServiceInfo"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteWebServiceInfoCommand : DeleteCommandBase<Items.WebServiceInfo>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="WebServiceInfo"/>.
		/// </summary>
		/// <param name="webServiceInfo">The type of <see cref="WebServiceInfo"/> to remove.</param>
		public DeleteWebServiceInfoCommand(Items.WebServiceInfo webServiceInfo)
			: base(RepositoryCommandType.DeleteWebServiceInfo, string.Empty, webServiceInfo)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="WebServiceInfo"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="WebServiceInfo"/>.</param>
		/// <param name="webServiceInfo">The <see cref="WebServiceInfo"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, Items.WebServiceInfo webServiceInfo, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.WebServiceInfo.DeleteAsync(webServiceInfo);
		}

		/// <summary>
		/// Serializes the <see cref="WebServiceInfo"/> to remove into the command data.
		/// </summary>
		/// <param name="webServiceInfo">The <see cref="WebServiceInfo"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.WebServiceInfo webServiceInfo, CancellationToken cancellation)
		{
			// The service info object is sent whole, since the empty property name leaves out an
			// ID property.
			await command.AddDataObjectsAsync(webServiceInfo);
		}
		#endregion
	}
}
