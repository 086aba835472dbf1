using System;
using System.Net;
using System.Net.Http;

namespace Meldanix.Integrations.Messaging.Transport
{
	/// <summary>
	/// Authenticator that supports the Ethos authorization strategy that uses a service user API key.
	/// </summary>
	public class EthosAuthenticator : IAuthenticator
	{
		private string _authTokenUri = string.Empty;
		private string _apiKey = string.Empty;

		/// <summary>
		/// Authenticator that allows the Ethos authorization strategy exchange the api token for an authentication token.
		/// </summary>
		/// <param name="authTokenUri">URI for the access-token endpoint.</param>
		/// <param name="apiKey">Service user API key</param>
		public EthosAuthenticator(string authTokenUri, string apiKey)
		{
			_authTokenUri = authTokenUri;
			_apiKey = apiKey;
		}

		/// <summary>
		/// Gets the access-token from the authorization server and adds it as an Authorization header on the request.
		/// </summary>
		/// <param name="httpRequestMessage">the httprequestmessage to add the Authorization header on</param>
		public void AddAuthenticationInfo(HttpRequestMessage httpRequestMessage)
		{
			using (var httpClient = new HttpClient())
			{
				try
				{
					// The API key itself is sent as the bearer credential, and the whole response
					// body is then taken as the access token.
					var request = new HttpRequestMessage(HttpMethod.Post, _authTokenUri);
					request.Headers.Add(HttpRequestHeader.Authorization.ToString(), "Bearer " + _apiKey);
					var response = httpClient.SendAsync(request).Result;
					// A non-success status throws HttpRequestException here, and the catch below
					// turns it into a plain Exception that keeps only the message.
					response.EnsureSuccessStatusCode();
					var accessToken = response.Content?.ReadAsStringAsync().Result;
					// An empty body adds no header and raises no error, so the request goes on
					// without authentication.
					if (!string.IsNullOrEmpty(accessToken))
					{
						httpRequestMessage.Headers.Add(HttpRequestHeader.Authorization.ToString(), "Bearer " + accessToken);
					}
				}
				catch (HttpRequestException e)
				{
					// Only HttpRequestException is wrapped. Other failures, such as a timeout
					// surfacing as AggregateException from .Result, pass through unchanged.
					throw new Exception("Unable to generate access-token for the http request. Cause: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Gets the access-token from the authorization server and creates a <see cref="AuthenticationResponse"/>.
		/// </summary>
		/// <returns>An <see cref="AuthenticationResponse"/> object.</returns>
		public AuthenticationResponse GetAuthenticationResponse()
		{
			var retVal = new AuthenticationResponse();
			using (var httpClient = new HttpClient())
			{
				try
				{
					var request = new HttpRequestMessage(HttpMethod.Post, _authTokenUri);
					request.Headers.Add(HttpRequestHeader.Authorization.ToString(), "Bearer " + _apiKey);
					var response = httpClient.SendAsync(request).Result;
					response.EnsureSuccessStatusCode();

					var authToken = new AuthToken();
					// The token is never checked for emptiness here, unlike in
					// AddAuthenticationInfo, so an empty body still produces an
					// AuthenticationResponse.
					authToken.AccessToken = response.Content?.ReadAsStringAsync().Result;
					retVal.AuthorizationToken = new OffRampAuthenticationToken(
						authToken.AccessToken, $"Bearer { authToken.AccessToken }", true);
					retVal.ResponseHeaders = response.Headers;
					retVal.ResponseContentHeaders = response.Content.Headers;
					return retVal;
				}
				catch (HttpRequestException e)
				{
					throw new Exception("Unable to generate access-token for the http request. Cause: " + e.Message);
				}
			}
		}
	}
}
