using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Responsible for validating handling endpoints specific to EHR authorization servers 
    /// </summary>
    internal class EhrAuthorizationServerTokenValidationEndpoints : ITokenValidationEndpoints
    {
        /// <summary>
        /// Maps an issuer, without its trailing slash, to its Jwks endpoint.
        /// </summary>
        private readonly CachedConcurrentDictionary<string> _issuerDictionary;
        private readonly HttpClient _client;
        private readonly IEhrAuthorizationClientConfigurationEndpoints? _endpoints;
        private readonly ILogger _logger;

        /// <summary>
        /// Create the instance of the token validation endpoints
        /// </summary>
        /// <param name="httpClient">The HTTP web client to use</param>
        /// <param name="endpoints">The endpoints (optional)</param>
        /// <param name="logger">The logger to use</param>
        /// <param name="cacheDuration">How long (in minutes) the known Jwks endpoints should be cached. (Default is 24 hours)</param>
        public EhrAuthorizationServerTokenValidationEndpoints(HttpClient httpClient, IEhrAuthorizationClientConfigurationEndpoints? endpoints, ILogger logger, int cacheDuration)
        {
            _client = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _endpoints = endpoints;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Only negative values are replaced; zero keeps entries for almost no time.
            if (cacheDuration < 0)
            {
                // Default to 1 day
                cacheDuration = 1440;
            }

            _issuerDictionary = new CachedConcurrentDictionary<string>(cacheDuration);
        }

        /// <summary>
        /// Attempt to find the known JSON Web Key Sets (Jwks) endpoint for the supplied issuer.
        /// </summary>
        /// <param name="tokenIssuer">The entity that issued a token</param>
        /// <returns>A task that contains the Jwks endpoint</returns>
        public async Task<string> GetJwksEndpointAsync(string tokenIssuer)
        {
            tokenIssuer = tokenIssuer.TrimEnd('/');

            // See if the cache already has this value
            if (_issuerDictionary.TryGetValue(tokenIssuer, out string foundJwksEndpoint))
            {
                _logger.LogInformation("Jwks endpoint previously found. Found endpoint '{0}' for issuer '{1}'", foundJwksEndpoint, tokenIssuer);
                return foundJwksEndpoint;
            }

            // See if the configuration endpoints has the endpoint listed
            if (_endpoints?.JwksEndpoint?.IsValidEndpoint() ?? false)
            {
                _logger.LogInformation("Jwks endpoint found in configuration. Found endpoint '{0}' for issuer '{1}'", _endpoints.JwksEndpoint, tokenIssuer);
                _issuerDictionary.TryAdd(tokenIssuer, _endpoints.JwksEndpoint);
                return _endpoints.JwksEndpoint;
            }

            // We don't have a place to find endpoints for this issuer yet. Start looking to find the endpoints.
            _logger.LogInformation("Looking up Jwks endpoint from discovery document for issuer '{0}'", tokenIssuer);

            // Get the Jwks endpoint from the discovery document.
            string jwksUri = await GetJwksFromDiscoveryDocument(tokenIssuer, Constants.URL.OPENID_CONFIGURATION_URL_ENDING).ConfigureAwait(false);
            // OpenID discovery is tried first; SMART configuration is tried only if it gives no
            // valid Jwks endpoint.
            if (jwksUri is null || jwksUri.IsNotValidEndpoint())
            {
                jwksUri = await GetJwksFromDiscoveryDocument(tokenIssuer, Constants.URL.SMART_CONFIGURATION_URL_ENDING).ConfigureAwait(false);

                if (jwksUri is null || jwksUri.IsNotValidEndpoint())
                {
                    // A failed lookup is not cached, so the next call repeats both requests.
                    throw new JwksEndpointNotFoundException();
                }
            }

            _logger.LogInformation("Found Jwks endpoint '{0}' in discovery document for issuer '{1}'", jwksUri, tokenIssuer);
            _issuerDictionary.TryAdd(tokenIssuer, jwksUri);
            return jwksUri;
        }

        /// <summary>
        /// Try to find the endpoint that provides the JavaScript Web Key that has the public key used to verify token issuer's digital signature.
        /// </summary>
        /// <param name="issuer">The known issuer of the EHR authorization token received</param>
        /// <param name="documentUri">The discovery document endpoint of the EHR authorization server (the URL that provides discovery document information)</param>
        /// <returns>URI to jwks endpoint if found, otherwise null if endpoint not found (a task that returns the endpoint)</returns>
        internal async Task<string> GetJwksFromDiscoveryDocument(string issuer, string documentUri)
        {
            issuer = issuer.TrimEnd('/');
            string uri = issuer + documentUri;

            _logger.LogInformation("Looking for Jwks endpoint in discovery document at '{0}'", uri);

            DiscoveryDocumentResponse response;
            using (var track = _logger.LogPerformanceTrace(string.Format(CultureInfo.InvariantCulture, "HTTP GET {0}", uri)))
            using (HttpResponseMessage httpResponse = await _client.GetAsync(uri).ConfigureAwait(false))
            {
                // Returns null instead of throwing on a non-success status; network errors from
                // GetAsync are not caught here.
                if (!httpResponse.IsSuccessStatusCode)
                {
                    _logger.LogError("Unable to find Jwks endpoint in discovery document at '{0}'", uri);
                    return null!;
                }

                using (var ss = _logger.LogPerformanceTrace("Convert HTTP response to discovery response"))
                {
                    // Under the default policy the key set is required, unlike the endpoint
                    // lookup.
                    response = await httpResponse.ToDiscoveryResponseAsync(new DiscoveryPolicy() { Authority = issuer }).ConfigureAwait(false);
                }
            }

            if (response.IsError)
            {
                _logger.LogError("Error parsing discovery response: {0}", response.Error);
                return null!;
            }

            return response.JwksUri;
        }
    }
}
