namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Signs a user in to a web service (OAuth 2.0 authorization code flow).
    /// </summary>
    public interface IWebAuthentication
    {
        /// <summary>True when each user must consent in the service's sign-in page first.</summary>
        bool RequiresOAuth { get; }

        /// <summary>
        /// The address of the service's consent page, which sends the code back to
        /// <paramref name="redirectUri"/>. The redirect goes in as given unless
        /// <paramref name="encodeRedirectUri"/> is set, so a caller may append its own parameters.
        /// </summary>
        string GetWebAuthorizationCodeUrl(string redirectUri, bool encodeRedirectUri);

        /// <summary>Exchanges the code the consent page returned for a token.</summary>
        IAuthToken GetWebAuthenticationToken(string code, string redirectUri);
    }
}
