/*
 * Holds the name, issuer, tenant, client ID, client secret and scopes of an FPA Idp profile until
 * the command runs, then passes them to FpaIdpProfile.CreateAsync. The base class keeps the
 * created profile and serializes its data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	///     Command for adding FPA Idp profiles.
	/// </summary>
	public class AddFpaIdpProfileCommand : AddCommandBase<Items.FpaIdpProfile>
	{
		/// <summary>
		/// The constructor replaces these empty-string initializers with whatever it receives, so a
		/// null argument is stored as null.
		/// </summary>
		private string _name = string.Empty;
		private string _issuer = string.Empty;
		private string _tenantName = string.Empty;
		private string _clientId = string.Empty;
		private string _clientSecret = string.Empty;
		private string _scopes = string.Empty;

		public AddFpaIdpProfileCommand(string name,
			string issuer,
			string tenantName,
			string clientId,
			string clientSecret,
			string scopes)
			: base(RepositoryCommandType.FpaIdpConfigurationAdd, true)
		{
			_name = name;
			_issuer = issuer;
			_tenantName = tenantName;
			_clientId = clientId;
			_clientSecret = clientSecret;
			_scopes = scopes;
		}

		protected override Task<Items.FpaIdpProfile> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.FpaIdpProfile.CreateAsync(repository, _name, _issuer, _tenantName, _clientId, _clientSecret, _scopes, cancellation);
		}
	}
}
