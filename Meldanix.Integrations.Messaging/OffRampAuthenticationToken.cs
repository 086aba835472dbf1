namespace Meldanix.Integrations.Messaging
{
    /// <summary>
    /// Holds the token values an authenticator hands back; all three are set once in the
    /// constructor and cannot change afterwards.
    /// </summary>
    public class OffRampAuthenticationToken
    {
        /// <summary>
        /// The basic authenticator passes the raw "user:password" text as the access token and
        /// false, while the OAuth authenticator passes the token from the endpoint and true.
        /// </summary>
        public OffRampAuthenticationToken(string accessToken, string bearerToken, bool requiresAccessToken)
        {
            AccessToken = accessToken;
            BearerToken = bearerToken;
            RequiresAccessToken = requiresAccessToken;
        }

        /// <summary>
        /// Auth access token that will be copied into the header with SOAP or REST calls
        /// </summary>
        public string AccessToken { get; private set; }

        /// <summary>
        /// Auth bearer token that will be copied into the header with SOAP or REST calls
        /// </summary>
        public string BearerToken { get; private set; }

        /// <summary>
        /// Indicates if the access token is required
        /// </summary>
        public bool RequiresAccessToken { get; private set; }

        /// <summary>
        /// Checks the access token as a JSON Web Token (JWT).
        /// Returns true if the token can be read and has not expired, else returns false
        /// </summary>
        public bool IsValidJwTToken
        {
            get
            {
                // Evaluated on every read, so the token is parsed again each time this property is
                // used.
                return ValidateJwTTokenExpiration.VerifyTokenExpiration(AccessToken);
            }
        }
    }
}
