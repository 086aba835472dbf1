using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Meldanix.Integrations.Messaging.Transport
{
    /// <summary>
    /// The basic authentication scheme sends a username and a password in order to prove the authentication information
    /// </summary>
    public class HTTPBasicAuthenticator : IAuthenticator
    {
        #region Fields
        /// <summary>
        /// Const value of Httprequestheader
        /// </summary>
        private const string Basic = "Basic";
        /// <summary>
        /// UserName for basic authorization
        /// </summary>
        private string _userName = String.Empty;
        /// <summary>
        /// Password for basic authorization
        /// </summary>
        private string _password = String.Empty;
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="HTTPBasicAuthenticator"/> class.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public HTTPBasicAuthenticator(string username, string password)
        {
            _userName = username;
            _password = password;
        }

        /// <inheritdoc />
        public void AddAuthenticationInfo(HttpRequestMessage httpRequestMessage)
        {
            // Example: user "a" and password "b" give "a:b", sent as "Basic YTpi".
            var rawAuthString = _userName + ":" + _password;
            var httpAuthHeaderValue = Basic + " " + Convert.ToBase64String(Encoding.UTF8.GetBytes(rawAuthString));
            httpRequestMessage.Headers.Add(HttpRequestHeader.Authorization.ToString(), httpAuthHeaderValue);
        }

        /// <summary>
        /// Makes no network call; the raw "user:password" text is stored as the access token and
        /// the encoded header as the bearer token.
        /// </summary>
        public AuthenticationResponse GetAuthenticationResponse()
        {
            AuthenticationResponse authResponse = new AuthenticationResponse();
            var rawAuthString = _userName + ":" + _password;
            authResponse.AuthorizationToken= new OffRampAuthenticationToken(rawAuthString,
                Basic + " " + Convert.ToBase64String(Encoding.UTF8.GetBytes(rawAuthString)),false);
            return authResponse;
        }
        
    }
}
