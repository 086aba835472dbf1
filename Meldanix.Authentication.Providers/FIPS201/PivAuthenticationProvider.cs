using Meldanix.Authentication.Configuration;

namespace Meldanix.Authentication.Providers.FIPS201
{
	/// <summary>
	/// The provider class that authenticates PIV cards.
	/// </summary>
	public class PivAuthenticationProvider : Fips201AuthenticationProvider
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public PivAuthenticationProvider(IFips201AuthenticationProviderConfiguration configuration)
			: base(configuration)
		{
		}
	}
}
