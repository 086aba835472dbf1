/*
 * Builds Microsoft identity platform v2.0 endpoint addresses from the settings, using the
 * configured server URL or the default sign-in address, and the tenant or "common". It sends the
 * user to the authorize endpoint, then posts form-encoded token requests through WebService.Send
 * and reads the answer as an OAuthToken. A token comes from an authorization code grant or, for
 * the impersonation account, a password grant. Both the consent address and the token request use
 * the same scope, which falls back to mail read and write.
 */
using System;
using System.Text;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Signs in to Microsoft 365 through the Microsoft identity platform's OAuth 2.0 endpoints:
    /// the user's consent and the code-for-token exchange, or, for an impersonating mail account,
    /// the account's own user name and password.
    /// </summary>
    internal sealed class Office365Authentication : IWebAuthentication
    {
        /// <summary>
        /// Used when the settings give no server URL.
        /// </summary>
        private const string SignInAddress = "https://login.microsoftonline.com";
        /// <summary>
        /// Scopes are separated by spaces; EscapeDataString turns each space into %20.
        /// </summary>
        private const string MailScope = "Mail.ReadWrite Mail.ReadWrite.Shared";

        private readonly WebService service;
        private readonly WebServiceSettings settings;

        internal Office365Authentication(WebService service, WebServiceSettings settings)
        {
            this.service = service;
            this.settings = settings;
        }

        public bool RequiresOAuth
        {
            get { return settings.AuthenticationType == WebServiceAuthenticationType.OAuth; }
        }

        private string Endpoint(string name)
        {
            string address = string.IsNullOrEmpty(settings.ServerURL) ? SignInAddress : settings.ServerURL.TrimEnd('/');
            // "common" is the identity platform's endpoint for accounts of any tenant, used when
            // the settings name none.
            string tenant = string.IsNullOrEmpty(settings.Tenant) ? "common" : settings.Tenant;
            return $"{address}/{tenant}/oauth2/v2.0/{name}";
        }

        private string Scope
        {
            get { return string.IsNullOrEmpty(settings.Scope) ? MailScope : settings.Scope; }
        }

        public string GetWebAuthorizationCodeUrl(string redirectUri, bool encodeRedirectUri)
        {
            return Endpoint("authorize") + "?client_id=" + Uri.EscapeDataString(settings.ClientID ?? string.Empty)
                + "&response_type=code&response_mode=query&scope=" + Uri.EscapeDataString(Scope)
                + "&redirect_uri=" + (encodeRedirectUri ? Uri.EscapeDataString(redirectUri) : redirectUri);
        }

        public IAuthToken GetWebAuthenticationToken(string code, string redirectUri)
        {
            // Under OAuth 2.0 this redirect_uri must equal the one the consent address carried, or
            // the endpoint refuses the code.
            return RequestToken("authorization_code", "code", code, "redirect_uri", redirectUri);
        }

        /// <summary>The settings' impersonation account's token.</summary>
        internal IAuthToken GetImpersonationToken()
        {
            // With no impersonation user, the username and password are sent empty.
            var account = settings.ImpersonationUser;
            return RequestToken("password", "username", account?.UserName, "password", account?.Password);
        }

        /// <summary>
        /// namesAndValues must alternate a name and its value in even count; names are appended
        /// unescaped, and values are escaped, with null sent as empty.
        /// </summary>
        private IAuthToken RequestToken(string grantType, params string[] namesAndValues)
        {
            var form = new StringBuilder("grant_type=" + grantType);
            form.Append("&client_id=").Append(Uri.EscapeDataString(settings.ClientID ?? string.Empty));
            form.Append("&client_secret=").Append(Uri.EscapeDataString(settings.ClientSecret ?? string.Empty));
            form.Append("&scope=").Append(Uri.EscapeDataString(Scope));
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                form.Append('&').Append(namesAndValues[i]).Append('=').Append(Uri.EscapeDataString(namesAndValues[i + 1] ?? string.Empty));
            }
            // No bearer token is passed; the client secret in the body authenticates the
            // application.
            return service.Send<OAuthToken>(Endpoint("token"), "application/x-www-form-urlencoded", form.ToString(), null);
        }
    }
}
