/*
 * Obtains an OAuth access token with the resource owner password grant. It reads client and user
 * credentials from configuration and finds the token endpoint through the cached discovery
 * document. It then posts a form-encoded request to that endpoint and returns the access_token
 * field of a 200 response. Configuration, discovery, send and status failures are logged through
 * ErrorViewerWriter and yield null instead of an exception, so callers must test the result for
 * null.
 */
using Meldanix.Logging;
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Meldanix.ContentComposer.Shared.Services
{
    /// <summary>
    /// Token Service.
    /// </summary>
    public class TokenService : ITokenService
    {
        private readonly IDiscoveryCache _discoveryCache;
        private readonly HttpClient _http;
        private readonly IIdentityService _identityService;
        private readonly IContentComposerConfigurationService _contentComposerConfigurationProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenService"/> class.
        /// </summary>
        /// <param name="discoveryCache">The cache of Idp Discover information.</param>
        /// <param name="http">A class for sending HTTP requests and receiving HTTP responses from a resource identified by a URI.</param>
        /// <param name="identityService">The identity service provided by Idp Discovery.</param>
        /// <param name="contentComposerConfigurationProvider">Content Composer configurations.</param>
        public TokenService(
            IDiscoveryCache discoveryCache,
            HttpClient http,
            IIdentityService identityService,
            IContentComposerConfigurationService contentComposerConfigurationProvider)
        {
            _discoveryCache = discoveryCache;
            _http = http;
            _identityService = identityService;
            _contentComposerConfigurationProvider = contentComposerConfigurationProvider;
        }

        /// <summary>
        /// Retrieve Access Token Asyncronously.
        /// </summary>
        /// <param name="scopes">Scopes for Access Authentication.</param>
        /// <returns>An access token.</returns>
        public async Task<string> GetAccessTokenAsync(params string[] scopes)
        {
            // Configuration is read on every call, and a missing section ends the call with null
            // before any network request is made.
            var config = _contentComposerConfigurationProvider.GetConfiguration();
            if (config == null)
            {
                ErrorViewerWriter.WriteMessage(LogLevel.Error, "Failed to retrieve content composer configuration from web.config");
                return null;
            }

            // Form fields for the password grant. Scopes are joined with single spaces, so ("api",
            // "read") becomes "api read", and an empty scopes array gives an empty scope value.
            var body = new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", config.Username },
                { "password", config.Password },
                { "scope", string.Join(" ", scopes) },
                { "client_id", config.ClientId },
                { "client_secret", config.ClientSecret }
            };

            var disco = await _discoveryCache.GetAsync();
            // IsError also treats a null discovery result as an error, so the token endpoint read
            // below always comes from a response that reported success.
            if (_identityService.IsError(disco))
            {
                ErrorViewerWriter.WriteMessage(LogLevel.Error, $"Idp discovery error: {_identityService.GetHttpErrorReason(disco)}");
                return null;
            }

            var tokenEndpoint = _identityService.GetTokenEndpoint(disco);
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri(tokenEndpoint),
                Method = HttpMethod.Post,
                Content = new FormUrlEncodedContent(body)
            };
            HttpResponseMessage response;
            try
            {
                // Exceptions from sending, such as network failures or timeouts, are logged and
                // turned into a null result rather than propagated.
                response = await _http.SendAsync(request);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, level: LogLevel.Error);
                ErrorViewerWriter.WriteMessage(LogLevel.Error, "Failed to retrieve access token from idp");
                return null;
            }

            // Only 200 OK is accepted. Any other status, including other 2xx codes, is logged with
            // its status code and gives null.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var json = await response.Content.ReadAsStringAsync();
                // The cast yields null when the JSON has no access_token property, while invalid
                // JSON makes JObject.Parse throw out of this method.
                return (string)JObject.Parse(json)["access_token"];
            }
            ErrorViewerWriter.WriteMessage(LogLevel.Error, $"Access token request returned {response.StatusCode}");
            return null;
        }
    }
}
