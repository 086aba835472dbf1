using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// Defines the needed functions to fulfil an authentication request.
	/// </summary>
	public abstract class AuthenticationContextBase
	{
		public abstract ICoreContext CreateCoreContext();

		/// <summary>
		/// Authenticator is fixed at construction, and Authenticate always delegates to it.
		/// </summary>
		public AuthenticationContextBase(IAuthenticator auth, bool isWrapped)
		{
			Authenticator = auth;
			IsWrapped = isWrapped;
		}

		public bool IsWrapped { get; private set; }

		public object Authenticate(params object[] extra)
		{
			return Authenticator.Authenticate(extra);
		}

		public IAuthenticator Authenticator { get; private set; }
	}
}
