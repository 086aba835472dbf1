/*
 * Obtains an OAuth 2.0 access token with the client credentials grant by posting a form to a token
 * endpoint. It then either adds the token to an outgoing request as a Bearer Authorization header,
 * or returns it in an AuthenticationResponse together with the token response's headers. Both
 * public methods repeat the same steps: build the form, place the client credentials according to
 * the ClientAuthentication setting, post synchronously, deserialize the JSON into AuthToken and
 * reject an empty access token. No token is cached, so each call sends a new request to the
 * endpoint.
 */
using Meldanix.Integrations.Messaging.OffRamp.REST;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Meldanix.Integrations.Messaging.Transport
{
    /// <summary>
    /// This class implements OAuth client credentials authentication scheme. 
    /// </summary>
    public class OAuthClientCredentialAuthenticator : IAuthenticator
    {
        #region Fields
        /// <summary>
        /// const value of Client credentials grant type
        /// </summary>
        private const string ClientCredentialGrantType = "client_credentials";
        /// <summary>
        /// Const value of Httprequestheader
        /// </summary>
        private const string Basic = "Basic";
        
        /// <summary>
        /// Token endpoint URI
        /// </summary>
        private string _authTokenUri = String.Empty;
        /// <summary>
        /// Client id retrieved from Identity server
        /// </summary>
        private string _clientID = String.Empty;
        /// <summary>
        /// Client secret generated in Identity server
        /// </summary>
        private string _clientSecret = String.Empty;
        /// <summary>
        /// scope for the incoming request
        /// </summary>
        private string _scope = String.Empty;
        
        /// <summary>
        /// Holds the Client Authentication type
        /// </summary>
        private ClientAuthentication _clientAuthentication = ClientAuthentication.None;
        #endregion

        /// <summary>
        /// Values are stored as given. None of them is checked until a token is requested, when the
        /// URI is used for the post and the credentials go into the form or a header.
        /// </summary>
        public OAuthClientCredentialAuthenticator(string authTokenUri,string clientID
            ,string clientSecret, string scope, ClientAuthentication clientAuthentication = ClientAuthentication.None)
        {
           _authTokenUri = authTokenUri;
           _clientID = clientID;
           _clientSecret = clientSecret;
           _scope = scope;
           _clientAuthentication = clientAuthentication; 
        }
        
        /// <summary>
        /// Method to add OAuth information
        /// </summary>
        public void AddAuthenticationInfo(HttpRequestMessage httpRequestMessage)
        {
            Dictionary<string, string> postDataValues;
            HttpClient httpClient = new HttpClient();

            // Body and None both put client_id and client_secret in the form body. Any other
            // ClientAuthentication value sends them in an HTTP Basic header instead and leaves
            // them out of the form.
            if (_clientAuthentication == ClientAuthentication.Body || _clientAuthentication == ClientAuthentication.None)
            {
                postDataValues = new Dictionary<string, string>
                    {
                        { "grant_type", ClientCredentialGrantType },
                        { "client_id", _clientID },
                        { "client_secret", _clientSecret },
                        { "scope", _scope }
                    };
            }
            else
            {
                postDataValues = new Dictionary<string, string>
                    {
                        { "grant_type", ClientCredentialGrantType },
                        { "scope", _scope }
                    };
                var httpAuthHeaderValue = _clientID + ":" + _clientSecret;
                // For example, client id abc and secret xyz give the header value Basic
                // YWJjOnh5eg==, the Base64 of the UTF-8 bytes of abc:xyz. The header sits on this
                // throwaway client, so it goes only with the token request.
                httpClient.DefaultRequestHeaders.Add(HttpRequestHeader.Authorization.ToString(), Basic + " " + Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(httpAuthHeaderValue)));
            }

            // Result blocks the calling thread until both the post and the body read finish. The
            // body is parsed whatever the HTTP status, so an error response without access_token
            // falls through to the empty-token check below, while a body that is not JSON makes
            // the deserializer throw.
            AuthToken token = JsonConvert.DeserializeObject<AuthToken>(httpClient.PostAsync(_authTokenUri,
                    new FormUrlEncodedContent(postDataValues)).Result.Content.ReadAsStringAsync().Result);

            if (String.IsNullOrEmpty(token.AccessToken))
            {
                throw new Exception("Unable to generate access-token for the http request.");
            }

            //authorization header will be formed as a bearer token from the access token in the token JSON
            var httpAuthorizationHeader = "Bearer" + " " + token.AccessToken;
            // HttpRequestHeader.Authorization.ToString() yields the header name Authorization. For
            // a token abc123 the value is Bearer abc123.
            httpRequestMessage.Headers.Add(HttpRequestHeader.Authorization.ToString(), httpAuthorizationHeader);
        }

        /// <summary>
        /// This method will return the complete response object 
        /// which can be used to get the generated access token, response header and content
        /// </summary>
        /// <returns></returns>
        public AuthenticationResponse GetAuthenticationResponse()
        {
            AuthenticationResponse authResponse = new AuthenticationResponse();
            Dictionary<string, string> postDataValues;
            HttpClient httpClient = new HttpClient();

            if (_clientAuthentication == ClientAuthentication.Body || _clientAuthentication == ClientAuthentication.None)
            {
                postDataValues = new Dictionary<string, string>
                    {
                        { "grant_type", ClientCredentialGrantType },
                        { "client_id", _clientID },
                        { "client_secret", _clientSecret },
                        { "scope", _scope }
                    };
            }
            else
            {
                postDataValues = new Dictionary<string, string>
                    {
                        { "grant_type", ClientCredentialGrantType },
                        { "scope", _scope }
                    };
                var httpAuthHeaderValue = _clientID + ":" + _clientSecret;
                httpClient.DefaultRequestHeaders.Add(HttpRequestHeader.Authorization.ToString(), Basic + " " + Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(httpAuthHeaderValue)));
            }

            // Unlike AddAuthenticationInfo, this method keeps the HttpResponseMessage so that its
            // headers can be returned along with the token.
            var response = httpClient.PostAsync(_authTokenUri,new FormUrlEncodedContent(postDataValues)).Result;
            AuthToken token = JsonConvert.DeserializeObject<AuthToken>(response.Content.ReadAsStringAsync().Result);

            if (String.IsNullOrEmpty(token.AccessToken))
            {
                throw new Exception("Unable to generate access-token for the http request.");
            }

            // The raw token goes into AccessToken and the Bearer form into BearerToken, which
            // RESTHttpClient later copies into the Authorization header. The flag is true here,
            // while the Basic authenticator passes false.
            authResponse.AuthorizationToken = new OffRampAuthenticationToken(token.AccessToken, "Bearer" + " " + token.AccessToken, true);
            // The token endpoint's response and content headers are passed back as they arrived.
            authResponse.ResponseHeaders = response.Headers;
            authResponse.ResponseContentHeaders = response.Content.Headers;
            return authResponse;
        }
    }
}
