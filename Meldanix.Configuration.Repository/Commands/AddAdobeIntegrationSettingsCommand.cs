/*
 * Queues the creation of an Adobe integration settings item. The constructor only captures the
 * values. When the command runs, AddCommandBase.ExecuteAsync calls ExecuteOverrideAsync and stores
 * the returned item as CreatedItem. Because the base is built with true for
 * serializeCreatedItemDataObjects, SerializeAsync later adds that item's data objects to the
 * command.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddAdobeIntegrationSettingsCommand : AddCommandBase<Items.AdobeIntegrationSettings> {
		private readonly WebIntegrationsServiceType _serviceType;
		private readonly WebIntegrationsIntegrationType _integrationType;
		private readonly string _clientId;
		private readonly string _serverUrl;
		private readonly string _clientSecret;
		private readonly long _authenticationType;
		private readonly string _mailAccountUserName;
		private readonly string _redirectUri;

		public AddAdobeIntegrationSettingsCommand(WebIntegrationsServiceType serviceType,
			WebIntegrationsIntegrationType integrationType,
            string clientId,
			string clientSecret,
			string serverUrl,
			long authenticationType,
			string mailAccountUserName,
			string redirectUri,
            CancellationToken cancellation)
			: base(RepositoryCommandType.WebIntegrationsAdd, true)
		{
			_serviceType = serviceType;
			_integrationType = integrationType;
			_clientId = clientId;
			_clientSecret = clientSecret;
			_serverUrl = serverUrl;
			_authenticationType = authenticationType;
			_mailAccountUserName = mailAccountUserName;
			_redirectUri = redirectUri;
		}

		/// <summary>
		/// Forwards the captured values unchanged to AdobeIntegrationSettings.CreateAsync. The
		/// secret comes before the server URL, which matches the constructor's parameter order
		/// rather than the order the fields are declared in.
		/// </summary>
		protected override Task<Items.AdobeIntegrationSettings> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.AdobeIntegrationSettings.CreateAsync(repository, _serviceType, _integrationType, _clientId, _clientSecret, _serverUrl, _authenticationType, _mailAccountUserName, _redirectUri, cancellation);
		}
	}
}
