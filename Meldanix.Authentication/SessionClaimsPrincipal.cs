/*
 * A principal that holds one SessionClaimsIdentity and gives typed shortcuts to its session ID and
 * data source name. Both constructors reject a blank session ID with InvalidOperationException
 * before any claim is built.
 */
namespace Meldanix.Authentication
{
    using System.Security.Claims;

    public class SessionClaimsPrincipal : ClaimsPrincipal
    {
        /// <summary>
        /// Gets the SessionID value from this object's first Session.ID claim if any.
        /// </summary>
        public string SessionID
        {
            get
            {
                return this.Identity?.SessionID;
            }
        }

        /// <summary>
        /// Hides the base property with a typed view of the primary identity. The view is null when
        /// that identity is not a SessionClaimsIdentity, and SessionID and DataSourceName then
        /// return null.
        /// </summary>
        public SessionClaimsIdentity Identity
        {
            get
            {
                return base.Identity as SessionClaimsIdentity;
            }
        }

        public string DataSourceName
        {
            get
            {
                return this.Identity?.DatasourceName;
            }
        }

        public SessionClaimsPrincipal(string sessionID, AuthToken authToken)
        {
            if (string.IsNullOrWhiteSpace(sessionID))
            {
                throw new System.InvalidOperationException();
            }
            this.AddIdentity(new SessionClaimsIdentity(sessionID, authToken));
        }

        public SessionClaimsPrincipal(string sessionID, string dsn, long userId)
        {
            if (string.IsNullOrWhiteSpace(sessionID))
            {
                throw new System.InvalidOperationException();
            }
            this.AddIdentity(new SessionClaimsIdentity(sessionID, dsn, userId));
        }
    }
}
