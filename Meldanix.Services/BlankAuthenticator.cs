using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// A place holder for an IAuthenticator, for cases in which no authentication is necessary.
	/// </summary>
	public class BlankAuthenticator : IAuthenticator
	{
		/// <summary>
		/// Always returns null, whatever is passed in extra.
		/// </summary>
		public object Authenticate(params object[] extra)
		{
			return null;
		}

		/// <summary>
		/// The parameterless interface form also returns null.
		/// </summary>
		object IAuthenticator.Authenticate()
		{
			return null;
		}

		public void Close()
		{ }
	}
}
