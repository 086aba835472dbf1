using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="WebIntegrationSettings"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteWebIntegrationSettingsCommand : DeleteCommandBase<Items.WebIntegrationSettings>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="WebIntegrationSettings"/>.
		/// </summary>
		/// <param name="webIntSettings">The <see cref="WebIntegrationSettings"/> to remove.</param>
		public DeleteWebIntegrationSettingsCommand(Items.WebIntegrationSettings webIntSettings)
			: base(RepositoryCommandType.DeleteWebIntegrationSettings, string.Empty, webIntSettings)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="WebIntegrationSettings"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="WebIntegrationSettings"/>.</param>
		/// <param name="webIntSettings">The <see cref="WebIntegrationSettings"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, Items.WebIntegrationSettings webIntSettings, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.WebIntegrationSettings.DeleteAsync(webIntSettings);
		}

		/// <summary>
		/// Serializes the <see cref="WebIntegrationSettings"/> to remove into the command data.
		/// </summary>
		/// <param name="ccProfile">The <see cref="WebIntegrationSettings"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.WebIntegrationSettings ccProfile, CancellationToken cancellation)
		{
			// The settings object is sent whole, since no ID property is written for this command.
			await command.AddDataObjectsAsync(ccProfile);
		}
		#endregion
	}
}
