/*
 * Resolves the application session attached to a principal by its session ID. It returns null and
 * logs a message when no ID is found or no session matches it.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Meldanix.Logging;
using Meldanix.Authentication;
using Meldanix.Core;

namespace Meldanix.Services
{
	public static class Extensions
	{
		public static Session GetSession(this IPrincipal principal)
		{
			Session session = null;

			ClaimsPrincipal claimsPrincipal = principal as ClaimsPrincipal;
			SessionClaimsPrincipal sessionClaimsPrincipal = principal as SessionClaimsPrincipal;			
			string sessionId = null;

			// A SessionClaimsPrincipal's SessionID wins; otherwise the first claim whose type is
			// sessionId in any letter case is used.
			if (sessionClaimsPrincipal != null)
			{
				sessionId = sessionClaimsPrincipal.SessionID;
			}
			else if (claimsPrincipal != null)
			{
				Claim idClaim = claimsPrincipal.Claims.FirstOrDefault(
					claim => String.Equals(claim.Type, "sessionId", StringComparison.OrdinalIgnoreCase));
				if (idClaim != null)
				{
					sessionId = idClaim.Value;
				}			
			}

			if (!String.IsNullOrEmpty(sessionId))
			{
				AppServices appServices = new AppServices();				
				// A failed lookup leaves session null.
				if (!appServices.TryGetSession(sessionId, out session))
				{
					ErrorViewerWriter.WriteMessage("Session " + sessionId + " not found.");
				}
			}
			else
            {
				ErrorViewerWriter.WriteMessage("IPrincipal was not a valid ClaimsPrincipal or SessionClaimsPrincipal. Unable to retrieve Session.");
			}

			return session;
		}
	}
}
