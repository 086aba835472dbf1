namespace Meldanix.Services
{
	/// <summary>
	/// The "Utility" provider: requests a client makes before it knows how to talk to this server.
	/// </summary>
	public class UtilityServiceProvider : ServiceProviderBase
	{
		public override string Name
		{
			get { return "Utility"; }
		}
	}
}
