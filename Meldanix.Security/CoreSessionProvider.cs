/*
 * Builds the Session from the calling thread's current ClaimsPrincipal.
 */
using Meldanix.Core;
using Meldanix.Services;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;

namespace Meldanix.Security
{
	public class CoreSessionProvider : ICoreSessionProvider
	{
		public Session GetSession()
		{
			ClaimsPrincipal claimsPrincipal = Thread.CurrentPrincipal as ClaimsPrincipal;
			// An unset principal and a principal that is not a ClaimsPrincipal both land here and
			// throw.
			if (claimsPrincipal == null)
			{
				throw new IdentityNotMappedException();
			}
			return claimsPrincipal.GetSession();
		}
	}
}
