using Meldanix.Core;
using Meldanix.Core.Security;

namespace Meldanix.Services
{
	///<summary>
	///Base class for all service providers.
	///</summary>
	public abstract class ServiceProviderBase : ServiceProviderSkeleton
	{
		///<summary>
		///Creates a service provider.
		///</summary>
		public ServiceProviderBase()
		{
		}

		public override Meldanix.Types.IAuthenticator GetAuthenticator(object authToken)
		{
			return new CoreServicesAuthenticator(authToken);
		}
	}
}
