/*
 * A claims identity of authentication type "session" that carries a session ID, tenant and user ID
 * as claims. When built from an AuthToken, it keeps the token as its BootstrapContext. SessionID
 * and DatasourceName read these values back and match claim types without regard to case.
 */
namespace Meldanix.Authentication
{
    using System.Linq;
    using System.Security.Claims;

    public class SessionClaimsIdentity : ClaimsIdentity
    {
        public static class ClaimTypes
        {
            public const string SessionID = "SessionID";
            public const string Tenant = "Tenant";
            public const string UserID = "UserID";
            public const string AuthToken = "AuthToken";
        }

        /// <summary>
        /// Gets the SessionID value from the first Session.ID claim if any..
        /// </summary>
        public string SessionID {
            get {
                return Claims.FirstOrDefault(c => c.Type.Equals(ClaimTypes.SessionID, System.StringComparison.OrdinalIgnoreCase))?.Value;
            }
        }

        /// <summary>
        /// Gets the DatasourceName value from the AuthToken or the first Session.Tenant claim if any.
        /// </summary>
        public string DatasourceName
        {
            // Prefers the DataSourceName of a bootstrap AuthToken. It falls back to the first
            // Tenant claim when there is no token or the token's name is null, and returns null
            // when neither exists.
            get
            {
                string dsn = (BootstrapContext as AuthToken)?.DataSourceName;

                if (dsn == null)
                {
                    var dsnClaim = Claims.FirstOrDefault(c => c.Type.Equals(ClaimTypes.Tenant, System.StringComparison.OrdinalIgnoreCase));
                    if (dsnClaim == null)
                        return null;

                    dsn = dsnClaim.Value;
                }

                return dsn;
            }
        }

        /// <summary>
        /// authToken must not be null. Because Claim rejects null values, sessionID and
        /// authToken.DataSourceName must be non-null too.
        /// </summary>
        public SessionClaimsIdentity(string sessionID, AuthToken authToken)
            : base(new[]
            {
                new Claim(ClaimTypes.SessionID, sessionID),
                new Claim(ClaimTypes.AuthToken, sessionID),
                new Claim(ClaimTypes.Tenant, authToken.DataSourceName),
                new Claim(ClaimTypes.UserID, authToken.UserID.ToString())
            }, "session")
        {
            this.BootstrapContext = authToken;
        }

        /// <summary>
        /// No BootstrapContext is set here, so DatasourceName comes from the Tenant claim, that is,
        /// dsn. sessionId and dsn must be non-null for the claims to be built.
        /// </summary>
        public SessionClaimsIdentity(string sessionId, string dsn, long userId)
          : base(new[]
            {
                new Claim(ClaimTypes.SessionID, sessionId),
                new Claim(ClaimTypes.Tenant, dsn),
                new Claim(ClaimTypes.UserID, userId.ToString())
            }, "session")
        {
        }
    }
}
