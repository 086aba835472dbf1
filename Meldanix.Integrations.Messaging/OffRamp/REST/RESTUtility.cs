/*
 * Turns REST offramp configuration into values for one call. createRequestHeaderDictionary
 * resolves the configured header list against the offramp's properties into a case-insensitive map
 * from header name to value. createAuthenticator picks an IAuthenticator from the configured
 * authentication style, built from AuthenticationInfo fields and the credentials the caller
 * passes. Both methods are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Integrations.Messaging.Transport;

namespace Meldanix.Integrations.Messaging.OffRamp.REST
{
    /// <summary>
    /// Utilities to perform common actions
    /// </summary>
    public static class RESTUtility
    {
        /// <summary>
        /// Create a dictionary of all request headers for this request, converting <see cref="HeaderSource"/> to values
        /// </summary>
        /// <param name="requestHeaders">List of <see cref="HeaderInfo"/> to use as sources to send as request headers</param>
        /// <param name="props">Properties specified by the offramp configuration</param>
        /// <returns></returns>
        public static IDictionary<string, string> createRequestHeaderDictionary(List<HeaderInfo> requestHeaders, IDictionary<string, object> props)
        {
            // Keys compare ignoring case, so two request headers named "Accept" and "accept"
            // collide and the second Add throws ArgumentException.
            Dictionary<string, string> httpHeaderInfo = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            // Only Request headers are resolved here; Response, AuthResponse and Content entries
            // in the same list are skipped.
            foreach (HeaderInfo hdd in requestHeaders.Where(hdd => hdd.HeaderType == HeaderType.Request))
            {
                string httpHeaderValue = string.Empty;

                switch (hdd.Source)
                {
                    case HeaderSource.ConstantValue:
                        httpHeaderValue = hdd.HeaderValue;
                        break;

                    case HeaderSource.Property:
                        object val;

                        // For a Property header, HeaderValue holds a property name looked up in
                        // props; a name that is not found leaves the value as the empty string.
                        if (props.TryGetValue(hdd.HeaderValue, out val))
                        {
                            httpHeaderValue = val.ToString();
                        }

                        break;
                }

                // The required check runs after resolution, so an empty constant and an unfound
                // property both throw, while an optional header is still added with an empty
                // value.
                if (hdd.IsRequired && string.IsNullOrEmpty(httpHeaderValue))
                {
                    throw new Exception("Request Header '" + hdd.HeaderName + "' is required.");
                }

                httpHeaderInfo.Add(hdd.HeaderName, httpHeaderValue);
            }

            return httpHeaderInfo;
        }

        /// <summary>
        /// Create a common factory method to create our appropriate authentication type
        /// </summary>
        /// <param name="offRampConfiguration">offramp configuration options</param>
        /// <param name="userName">user name values</param>
        /// <param name="password">password values</param>
        /// <returns></returns>
        public static IAuthenticator createAuthenticator(RESTOffRampConfiguration offRampConfiguration, string userName, string password)
        {
            IAuthenticator authenticator = null;

            // The None style, or any value without a case, leaves authenticator null, and that
            // null is returned.
            switch (offRampConfiguration.AuthenticationInfo.AuthenticationStyle)
            {
                case RESTAuthenticationStyle.HttpBasic:
                    // The credentials come from the parameters; AuthenticationInfo.AuthUserName is
                    // not read here.
                    authenticator = new HTTPBasicAuthenticator(userName, password);
                    break;
                
                case RESTAuthenticationStyle.OAuthClientCredentialGrant:
                    authenticator = new OAuthClientCredentialAuthenticator(offRampConfiguration.AuthenticationInfo.AccessTokenURI, offRampConfiguration.AuthenticationInfo.ClientID, offRampConfiguration.AuthenticationInfo.ClientSecret, offRampConfiguration.AuthenticationInfo.Scope, offRampConfiguration.AuthenticationInfo.ClientAuthentication);
                    break;
                
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                    authenticator = new OAuthClientPasswordCredentialAuthenticator(offRampConfiguration.AuthenticationInfo.AccessTokenURI, offRampConfiguration.AuthenticationInfo.ClientID, offRampConfiguration.AuthenticationInfo.ClientSecret, offRampConfiguration.AuthenticationInfo.Scope, userName, password, offRampConfiguration.AuthenticationInfo.ClientAuthentication);
                    break;

                case RESTAuthenticationStyle.EthosAuthentication:
                    // The password parameter carries the API key. The token URI is a plain
                    // concatenation with no separator added, so BaseUri "base" and AccessTokenURI
                    // "/auth" give "base/auth".
                    string apiKey = password;
                    authenticator = new EthosAuthenticator(offRampConfiguration.BaseUri + offRampConfiguration.AuthenticationInfo.AccessTokenURI, apiKey);
                    break;
            }

            return authenticator;
        }
    }
}
