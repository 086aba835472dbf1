/*
 * Turns a Base64 token into a pooled session that acts as the token's user. The decoded text is
 * split on colons: the first part is parsed as the user ID, and the second is checked as an
 * indexing-server access token for that user.
 */
using System;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.Services;

namespace Meldanix.FullText
{
    public static class Authentication
    {

        public static PooledSession Get(string encodedToken)
        {
            var unencodedToken = Encoding.UTF8.GetString(Convert.FromBase64String(encodedToken)).Split(':');
            var userId = Convert.ToInt64(unencodedToken[0]);
            if (CoreAccessTokenManager.VerifyToken(Configuration.DataSourceName, unencodedToken[1], userId,
                CoreAccessTokenProduct.IndexingServer, CoreAccessTokenType.IndexServer))
            {
                var session = ServerManager.Pool.Acquire();

                // The caller must dispose the returned PooledSession, which ends this override and
                // gives the session back to the pool.
                var disposableUser = session.Security.OverrideSessionUser(new Session.OverrideSessionUserProperties(User.FromID(Configuration.DataSourceName, userId)));

                var pooledSession = new PooledSession(ServerManager.Pool, disposableUser);
                pooledSession.Session = session;

                return pooledSession;
            }
            else
            {
                throw new AuthenticationException((long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.HR_AC_INVALID_AUTHENTICATION_TOKEN), "Invalid token.");
            }
        }
    }
}
