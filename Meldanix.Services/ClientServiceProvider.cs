namespace Meldanix.Services
{
	/// <summary>
	/// The "OnBase\Client" provider: the requests of the web client (login, licences, logout).
	/// </summary>
	public class ClientServiceProvider : ServiceProviderBase
	{
		public override string Name
		{
			get { return "OnBase\\Client"; }
		}
	}
}
