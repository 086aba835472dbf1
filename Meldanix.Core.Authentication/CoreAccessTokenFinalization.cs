using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication {
	/// <summary>
	/// For use with CoreAccessToken from non-Access Token sources. This bypasses the normal Finalization strategy.
	/// </summary>
	sealed class CoreAccessTokenFinalization : IUserFinalizationStrategy {
		
		#region IUserFinalizationStrategy Members
		
		public User FinalizeUser(CoreAccessToken token, UserType type, Session session) {
			
			// Only one access token may be cached per session. A second finalization on the same
			// session fails instead of replacing the first.
			if (session.Cache.ContainsKey(CacheKey.CoreAccessToken)) {
				throw new AuthenticationException((long)(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication_InvalidParameters)), "Invalid operation attempted. Cannot add second CoreAccessTokenDataContext to cache.");
			} else {
				session.Cache.AddItem(CacheKey.CoreAccessToken, token);
			}

			User user = User.FromID(session.DataSourceName, token.Usernum);

            if (token.CoreTokenType == CoreAccessTokenType.Document)
			{
				// Document tokens are expected to carry DocumentContextData. Any other type makes
				// the cast throw.
				var contextData = (DocumentContextData)token.ContextData;

				//Set an override on the usergroup privileges such that those listed
				//in the grant will work for the current document.

				var overrideContainer = session.Security.OverrideDocumentPrivilegeChecks(contextData.ID,
					                        contextData.DocumentPrivileges);

                // The override only takes effect once it is registered in the security map list.
                session.Security.AddKeyToSecurityMapList(overrideContainer);
			}	

			return user;
		}
		
		#endregion
		
	}
	
}
