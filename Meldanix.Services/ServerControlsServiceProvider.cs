namespace Meldanix.Services
{
	/// <summary>
	/// The "ServerControls" provider: the session request of the web client's SharePoint login,
	/// whose authentication token names a domain user (ServerControlsAuthenticator).
	/// </summary>
	public class ServerControlsServiceProvider : ServiceProviderBase
	{
		public override string Name
		{
			get { return "ServerControls"; }
		}

		public override Meldanix.Types.IAuthenticator GetAuthenticator(object authToken)
		{
			return new ServerControlsAuthenticator(authToken);
		}
	}
}
