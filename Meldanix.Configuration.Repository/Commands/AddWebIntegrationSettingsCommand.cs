using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>Command to add a <see cref="Items.WebIntegrationSettings" /> to the <see cref="Repository" /></summary>
	public class AddWebIntegrationSettingsCommand : AddCommandBase<Items.WebIntegrationSettings>
	{
		/// <summary>
		/// Fields are readonly and set only in the constructor, so repeated execution always
		/// creates settings from the same inputs.
		/// </summary>
		private readonly Common.Core.WebIntegrationsServiceType _serviceType;
		private readonly Common.Core.WebIntegrationsIntegrationType _integrationType;
		private readonly string _clientId;
		private readonly string _serverUrl;
		private readonly long _authenticationType;
		private readonly string _mailAccountUserName;
		
		/// <summary>
		/// Adds a <see cref="Items.WebIntegrationSettings" /> to the <see cref="Repository" />.
		/// </summary>
		/// <param name="serviceType">The service type to add.</param>
		/// <param name="integrationType">The integration type to add.</param>
		/// <param name="clientId">The client ID to add.</param>
		/// <param name="serverUrl">The server URL to add.</param>
		/// <param name="authenticationType">The authentication type to add.</param>
		/// <param name="mailAccountUserName">The mail account username to add.</param>
		/// <param name="cancellation">A CancellationToken that can be used to stop any long running process.</param>      
		public AddWebIntegrationSettingsCommand(WebIntegrationsServiceType serviceType, WebIntegrationsIntegrationType integrationType, string clientId, string serverUrl, long authenticationType, string mailAccountUserName, System.Threading.CancellationToken cancellation)
		  : base(RepositoryCommandType.AddWebIntegrationSettings, true)
		{
			// Values are stored as given; no null or range check happens here, so any validation
			// is left to WebIntegrationSettings.CreateAsync.
			_serviceType = serviceType;
			_integrationType = integrationType;
			_clientId = clientId;
			_serverUrl = serverUrl;
			_authenticationType = authenticationType;
			_mailAccountUserName = mailAccountUserName;
		}

		#region Implementation
		/// <summary>
		/// Executes this command to add the <see cref="Items.WebIntegrationSettings" /> to the
		/// <see cref="Repository" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> to which to add the <see cref="Items.WebIntegrationSettings" />.</param>
		/// <param name="context">The execution context that can be used to store additional data.</param>
		/// <param name="cancellation">The cancellation that can be used to cancel the operation.</param>
		/// <returns>The added item.</returns>
		protected override Task<WebIntegrationSettings> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
		{
			// Each execution creates a new item, so running this command twice adds two settings
			// entries. The context argument is not used.
			return WebIntegrationSettings.CreateAsync(repository, _serviceType, _integrationType, _clientId, _serverUrl, _authenticationType, _mailAccountUserName, cancellation);
		}
		#endregion
	}
}
