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
	/// Authenticator that supports the OAuth 2.0 authorization strategy that uses Application ID + credentials.
	/// </summary>
	public class OAuthClientPasswordCredentialAuthenticator : IAuthenticator
	{
		/// <summary>
		/// The scheme name goes in front of the Base64 client credentials when they are sent in the
		/// Authorization header instead of the form body.
		/// </summary>
		private const string Basic = "Basic";
		/// <summary>
		/// This one constant is both the grant_type value and the form key that carries the
		/// password, so changing it changes both fields of the token request.
		/// </summary>
		private const string PasswordGrantType = "password";

		private string _authTokenUri = string.Empty;
		private string _clientID = string.Empty;
		private string _clientSecret = string.Empty;
		private string _scope = string.Empty;
		private string _userName = string.Empty;
		private string _password = string.Empty;

		private ClientAuthentication _clientAuthentication;

		/// <summary>
		/// Authenticator that allows the OAuth 2.0 authorization strategy exchange the client id and client secret for an authentication token.
		/// </summary>
		///<param name="authTokenUri">URI for the access-token endpoint.</param>
		///<param name="clientID">Client ID.</param>
		///<param name="clientSecret">Client Secret.</param>
		///<param name="scope">Scopes to be provided.</param>
		///<param name="username">user name etc.</param>
		///<param name="password">password</param>
		///<param name="clientAuthentication">Client authentication method.</param>
		public OAuthClientPasswordCredentialAuthenticator(
			string authTokenUri, string clientID, string clientSecret, string scope, string username, string password, ClientAuthentication clientAuthentication = ClientAuthentication.None)
		{
			_authTokenUri = authTokenUri;
			_clientID = clientID;
			_clientSecret = clientSecret;
			_scope = scope;
			_userName = username;
			_password = password;
			_clientAuthentication = clientAuthentication;
		}

		/// <summary>
		/// Gets the access-token from the authorization server and adds it as an Authorization header on the request.
		/// </summary>
		/// <param name="httpRequestMessage">the httprequestmessage to add the Authorization header on</param>
		public void AddAuthenticationInfo(HttpRequestMessage httpRequestMessage)
		{
			// A new HttpClient is created on every call and is never disposed, and no token is
			// cached, so each call posts one new token request.
			Dictionary<string, string> dict;
			var httpClient = new HttpClient();
			// client authentication method.
			if (_clientAuthentication == ClientAuthentication.Body || _clientAuthentication == ClientAuthentication.None)
			{
				// Body and None both send the client id and secret as form fields, together with
				// the user name, password and scope.
				dict = new Dictionary<string, string>
			{
				{ "grant_type", PasswordGrantType },
				{ "client_id", _clientID },
				{ "client_secret", _clientSecret },
				{ "username", _userName },
				{ PasswordGrantType, _password },
				{ "scope", _scope }
			};
			}
			else
			{
				// Any other client authentication method leaves the client id and secret out of
				// the form and sends them only as a Basic header on the token request.
				dict = new Dictionary<string, string>
			{
				{ "grant_type", PasswordGrantType },
				{ "username", _userName },
				{ PasswordGrantType, _password },
				{ "scope", _scope }
			};
				// For example, client id "app" and secret "s3" become "app:s3", and that string is
				// UTF-8 encoded and then Base64 encoded.
				var serviceCredentials = _clientID + ":" + _clientSecret;
				httpClient.DefaultRequestHeaders.Add(HttpRequestHeader.Authorization.ToString(), $"{Basic} {Convert.ToBase64String(Encoding.UTF8.GetBytes(serviceCredentials))}");
			}
			// The status code is never checked, so an error response is still read and parsed as a
			// token, and the empty token check below is what rejects it.
			var response = httpClient.PostAsync(_authTokenUri, new FormUrlEncodedContent(dict)).Result;
			var content = response.Content.ReadAsStringAsync().Result;
			// A response that is not JSON makes this line throw. A body that parses to null makes
			// the next line throw a NullReferenceException instead of the message below.
			AuthToken authToken = JsonConvert.DeserializeObject<AuthToken>(content);

			if (string.IsNullOrEmpty(authToken.AccessToken))
			{
				throw new Exception("Unable to generate access-token for the http request.");
			}
			var authorizationHeaderValue = "Bearer " + authToken.AccessToken;
			// Headers.Add throws if the request already carries an Authorization header, so this
			// must run only once for each request.
			httpRequestMessage.Headers.Add(HttpRequestHeader.Authorization.ToString(), authorizationHeaderValue);
		}

		/// <summary>
		/// Gets the access-token from the authorization server and creates a <see cref="AuthenticationResponse"/>.
		/// </summary>
		/// <returns>An <see cref="AuthenticationResponse"/> object.</returns>
		public AuthenticationResponse GetAuthenticationResponse()
		{
			var retVal = new AuthenticationResponse();
			Dictionary<string, string> dict;

			var httpClient = new HttpClient();
			// client authentication method.
			if (_clientAuthentication == ClientAuthentication.Body || _clientAuthentication == ClientAuthentication.None)
			{
				dict = new Dictionary<string, string>
				{
					{ "grant_type", PasswordGrantType },
					{ "client_id", _clientID },
					{ "client_secret", _clientSecret },
					{ "username", _userName },
					{ PasswordGrantType, _password },
					{ "scope", _scope }
				};
			}
			else
			{
				dict = new Dictionary<string, string>
				{
					{ "grant_type", PasswordGrantType },
					{ "username", _userName },
					{ PasswordGrantType, _password },
					{ "scope", _scope }
				};
				var serviceCredentials = _clientID + ":" + _clientSecret;
				httpClient.DefaultRequestHeaders.Add(HttpRequestHeader.Authorization.ToString(), $"{Basic} {Convert.ToBase64String(Encoding.UTF8.GetBytes(serviceCredentials))}");
			}
			// This sends the same token request as AddAuthenticationInfo, so any change to the
			// form fields must be made in both methods.
			var response = httpClient.PostAsync(_authTokenUri, new FormUrlEncodedContent(dict)).Result;
			var content = response.Content.ReadAsStringAsync().Result;
			var authToken = JsonConvert.DeserializeObject<AuthToken>(content);
			if (string.IsNullOrEmpty(authToken.AccessToken))
			{
				throw new Exception("Unable to generate access-token for the http request.");
			}
			// The third argument is passed as true, and the stored header value is the token with
			// "Bearer " in front of it.
			retVal.AuthorizationToken = new OffRampAuthenticationToken(authToken.AccessToken, $"Bearer { authToken.AccessToken }", true);
			// The header collections are the ones on the token response, passed through to the
			// caller.
			retVal.ResponseHeaders = response.Headers;
			retVal.ResponseContentHeaders = response.Content.Headers;
			return retVal;
		}
	}
}
