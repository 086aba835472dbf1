/*
 * Resolves the identity provider's token and JWKS endpoint addresses, preferring values from the
 * optional client configuration and falling back to the discovery document from the injected
 * IDiscoveryCache. Both public getters follow the same path: read the configured setting, return
 * it if it passes the non-empty and absolute-URI checks, and otherwise time a discovery fetch and
 * return the matching field. Discovery errors come out of the shared private helper as
 * ErrorFromDiscoveryDocumentException, so callers never receive an error response object.
 */
using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using Meldanix.Fhir.SmartOnFhir.Logging;
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Retrieves and caches discovery results
    /// </summary>
    /// <seealso cref="IIdentityProviderServerEndpoints" />
    public class IdentityProviderServerEndpoints : IIdentityProviderServerEndpoints
    {
        private readonly IDiscoveryCache _cache;
        private readonly ILogger _logger;
        private readonly IIdentityProviderClientConfigurationEndpoints _endPoints;
        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityProviderServerEndpoints" /> class.
        /// </summary>
        /// <param name="discoveryCache">The discovery cache.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="endpoints">The endpoints.</param>
        /// <exception cref="ArgumentNullException">discoveryCache</exception>
        public IdentityProviderServerEndpoints(IDiscoveryCache discoveryCache, ILogger logger, IIdentityProviderClientConfigurationEndpoints endpoints = null)
        {
            _cache = discoveryCache ?? throw new ArgumentNullException(nameof(discoveryCache));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // endpoints may stay null; the getters read their settings through ?. so no
            // configuration object is required.
            _endPoints = endpoints;
        }

        /// <summary>
        /// Gets the fhirAccessToken endpoint asynchronous from the cache or from the provided discovery document.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> GetTokenEndpointAsync()
        {
            var endpointSetting = _endPoints?.TokenEndpoint;
            // A configured value that fails either check is not an error; the method falls through
            // to discovery instead.
            if(endpointSetting.IsNotNullOrEmpty() && endpointSetting.IsAbsoluteUri())
            {
                _logger.LogInformation("Token Endpoint found in configuration. Using {0}", endpointSetting);
                return endpointSetting;
            }
            _logger.LogInformation("Token Endpoint not found in configuration. Searching in Discovery Document");
            DiscoveryDocumentResponse disco;
            // Every discovery-based lookup is wrapped in a performance trace, so a Trace entry
            // records how long the cache call took.
            using (_logger.LogPerformanceTrace("GetDiscoveryDocumentAsync"))
            {
                disco = await GetDiscoveryDocumentAsync().ConfigureAwait(false);
            }
            _logger.LogInformation("Found Token Endpoint {0} from Discovery Document.", disco.TokenEndpoint);
            return disco.TokenEndpoint;
        }

        /// <summary>
        /// Gets the jwks endpoint from the cache or from the provided discovery document.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> GetJwksEndpointAsync()
        {
            var endpointSetting = _endPoints?.JwksEndpoint;
            if (endpointSetting.IsNotNullOrEmpty() && endpointSetting.IsAbsoluteUri())
            {
                _logger.LogInformation("Jwks Endpoint found in configuration. Using {0}", endpointSetting);
                return endpointSetting;
            }
            _logger.LogInformation("Jwks Endpoint not found in configuration. Searching in Discovery Document");
            DiscoveryDocumentResponse disco;
            using (_logger.LogPerformanceTrace("GetDiscoveryDocumentAsync"))
            {
                disco = await GetDiscoveryDocumentAsync().ConfigureAwait(false);
            }
            _logger.LogInformation("Found Jwks Endpoint {0} from Discovery Document.", disco.JwksUri);
            return disco.JwksUri;
        }

        /// <summary>
        /// Both getters use this helper, and the cache decides whether a network fetch happens. An
        /// error response becomes ErrorFromDiscoveryDocumentException carrying the response's Error
        /// text, so the getters only ever read fields from a successful document.
        /// </summary>
        private async Task<DiscoveryDocumentResponse> GetDiscoveryDocumentAsync()
        {
            var disco = await _cache.GetAsync().ConfigureAwait(false);
            if (disco.IsError)
            {
                throw new ErrorFromDiscoveryDocumentException(disco.Error);
            }
            return disco;
        }
    }
}
