using Meldanix.Authentication.Configuration;

namespace Meldanix.Authentication.Providers.FIPS201
{
	/// <summary>
	/// The provider class that is used to authenticate CAC cards.
	/// </summary>
	public class CacAuthenticationProvider : Fips201AuthenticationProvider
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public CacAuthenticationProvider(IFips201AuthenticationProviderConfiguration configuration)
			: base(configuration)
		{
		}
	}
}
