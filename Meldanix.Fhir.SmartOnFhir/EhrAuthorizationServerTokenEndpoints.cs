using Hl7.Fhir.Model;
using Hl7.Fhir.Rest;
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
    /// The internal endpoints used to contact an EHRs authorization server using known endpoints or by finding them.
    /// </summary>
    internal class EhrAuthorizationServerTokenEndpoints : ITokenEndpoints
    {
        /// <summary>
        /// Keys are issuers; only complete endpoint sets are stored, never partial ones.
        /// </summary>
        private readonly CachedConcurrentDictionary<TokenEndpoints> _issuerEndpoints;
        private readonly HttpClient _client;
        private readonly IEhrAuthorizationClientConfigurationEndpoints? _configEndpoints;
        private readonly IFhirClientProvider _fhirClientProvider;
        private readonly ILogger _logger;

        /// <summary>
        /// Create the token endpoints and the endpoints from the configuration instance (if it exists)
        /// </summary>
        /// <param name="httpClient">The HTTP client to use</param>
        /// <param name="configEndpoints">The configuration endpoints (optional)</param>
        /// <param name="fhirClientProvider">The FHIR client</param>
        /// <param name="logger">The message logger</param>
        /// <param name="cacheDuration">How long (in minutes) the unrecognized endpoints should be cached. (Default is 24 hours)</param>
        public EhrAuthorizationServerTokenEndpoints(HttpClient httpClient, IEhrAuthorizationClientConfigurationEndpoints? configEndpoints, IFhirClientProvider fhirClientProvider, ILogger logger, int cacheDuration)
        {
            _client = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _configEndpoints = configEndpoints;
            _fhirClientProvider = fhirClientProvider ?? throw new ArgumentNullException(nameof(fhirClientProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Negative durations fall back to 24 hours; zero is kept and causes entries to expire
            // almost immediately.
            if (cacheDuration < 0)
            {
                cacheDuration = 1440; // 24 hours
            }

            _issuerEndpoints = new CachedConcurrentDictionary<TokenEndpoints>(cacheDuration);
        }

        /// <summary>
        /// The ordered list of endpoint locations to check for the EHR Authorization server-supplied endpoints
        /// </summary>
        internal IEnumerable<Func<string, Task<TokenEndpoints>>> EndpointLocations
        {
            // Order is priority: values found earlier are never replaced by ones found later.
            // Configuration wins, then capability statements, then OpenID, then SMART discovery.
            get
            {
                // Configuration needs no issuer and no network call, so it runs first and may
                // return a partial set.
                yield return _ => System.Threading.Tasks.Task.FromResult(GetEndpointsFromConfig());

                // A configured capability statement address is tried before the issuer's own one.
                if (_configEndpoints?.CapabilityStatementEndpoint?.IsValidEndpoint() ?? false)
                {
                    yield return _ => GetCapabilityStatementEndpointsAsync(_configEndpoints.CapabilityStatementEndpoint);
                }

                yield return iss => GetCapabilityStatementEndpointsAsync(iss);

                if (_configEndpoints?.DiscoveryEndpoint?.IsValidEndpoint() ?? false)
                {
                    // OpenID discovery is tried before SMART discovery at each address.
                    yield return _ => GetDiscoveryDocumentEndpointsAsync(_configEndpoints.DiscoveryEndpoint, false);
                    yield return _ => GetDiscoveryDocumentEndpointsAsync(_configEndpoints.DiscoveryEndpoint, true);
                }

                yield return iss => GetDiscoveryDocumentEndpointsAsync(iss, false);
                yield return iss => GetDiscoveryDocumentEndpointsAsync(iss, true);
            }
        }

        /// <summary>
        /// Attempt to find the token endpoints for the supplied issuer
        /// </summary>
        /// <param name="issuer">The SMART on FHIR launch issuer</param>
        /// <returns>The token endpoints</returns>
        public async Task<TokenEndpoints> GetEndpointsAsync(string issuer)
        {
            // Issuer casing is ignored by the cache, but a trailing slash is not trimmed here, so
            // "x" and "x/" are cached separately.
            if (_issuerEndpoints.TryGetValue(issuer, out TokenEndpoints endpoints))
            {
                _logger.LogInformation("Endpoints previously retrieved. Found endpoints {0} for issuer: {1}", endpoints, issuer);
                return endpoints;
            }

            _logger.LogInformation("No endpoints previously found for issuer: {0}. Attempting to find endpoints.", issuer);

            // We don't have a place to find endpoints for this issuer yet. Start looking to find the endpoints.
            endpoints = new TokenEndpoints();

            // Each source is fetched lazily and in order; the loop stops at the first complete
            // set, so later sources are never contacted.
            foreach (Func<string, Task<TokenEndpoints>> func in EndpointLocations)
            {
                // The sources shown catch their own errors and return empty endpoints, so one
                // failing source does not end the search.
                TokenEndpoints epToCheck = await func(issuer).ConfigureAwait(false);

                // This will only set the endpoints that we don't have set yet.
                endpoints.OverwriteInvalidInfoWith(epToCheck);

                // If we have everything we need, cache this issuer and return the endpoints.
                if (endpoints.IsValid())
                {
                    _logger.LogInformation("Found endpoints {0} for issuer: {1}", endpoints, issuer);

                    // If another caller cached this issuer first, TryAdd fails quietly and this
                    // caller returns its own equal result.
                    _issuerEndpoints.TryAdd(issuer, endpoints);
                    return endpoints;
                }
            }

            // Reached only when no source, alone or combined, gave both a valid authorize and a
            // valid token endpoint.
            throw new FailedToGetEndpointsException(issuer, endpoints);
        }

        /// <summary>
        /// Attempt to get the token endpoints from the supplied configuration endpoints.
        /// </summary>
        /// <returns>The token endpoints</returns>
        internal TokenEndpoints GetEndpointsFromConfig()
        {
            // Either, both or neither endpoint may be set; invalid configured values are left
            // unset.
            TokenEndpoints tokenEndpoints = new TokenEndpoints();

            if (_configEndpoints?.AuthorizeEndpoint?.IsValidEndpoint() ?? false)
            {
                _logger.LogInformation("Found Authorize endpoint {0} in configuration.", _configEndpoints.AuthorizeEndpoint);
                tokenEndpoints.Authorize = _configEndpoints.AuthorizeEndpoint;
            }

            if (_configEndpoints?.TokenEndpoint?.IsValidEndpoint() ?? false)
            {
                _logger.LogInformation("Found Token endpoint: {0} in configuration.", _configEndpoints.TokenEndpoint);
                tokenEndpoints.Token = _configEndpoints.TokenEndpoint;
            }

            return tokenEndpoints;
        }

        /// <summary>
        /// Attempt to get the token endpoints from the supplied capability statement endpoint.
        /// </summary>
        /// <param name="issuer">The issuer of the SMART on FHIR launch</param>
        /// <returns>The token endpoints</returns>
        internal async Task<TokenEndpoints> GetCapabilityStatementEndpointsAsync(string issuer)
        {
            try
            {
                _logger.LogInformation($"Attempting to find Capability Statement at {{0}}", issuer);

                if (issuer.EndsWith(Constants.URL.METADATA_URL_ENDING, StringComparison.OrdinalIgnoreCase))
                {
                    issuer = issuer.Substring(0, issuer.Length - Constants.URL.METADATA_URL_ENDING.Length);
                }

                var fhirClient = _fhirClientProvider.GetFhirClient(issuer);

                CapabilityStatement? capabilityStatement;

                using (var track = _logger.LogPerformanceTrace("CapabilityStatementAsync"))
                {
                    // A null result leads to an exception on the next line, which the catch turns
                    // into empty endpoints.
                    capabilityStatement = await fhirClient.CapabilityStatementAsync().ConfigureAwait(false);
                }

                // Get SMART on FHIR extensions
                IEnumerable<Extension>? extensions = capabilityStatement.Rest.FirstOrDefault()?.Security?.Extension.FirstOrDefault()?.AllExtensions();

                if (extensions == null || extensions.Any() == false)
                {
                    _logger.LogError("No extensions found at {0} metadata endpoint.", issuer);
                    return new TokenEndpoints();
                }

                // Extension URLs are matched by their short names "authorize" and "token",
                // ignoring case.
                Extension? authExtension = extensions.FirstOrDefault(e => e.Url.Equals("authorize", StringComparison.OrdinalIgnoreCase));
                Extension? tokenExtension = extensions.FirstOrDefault(e => e.Url.Equals("token", StringComparison.OrdinalIgnoreCase));

                // The value's string form is used, and the TokenEndpoints setters drop it if it is
                // not a valid endpoint.
                var auth = authExtension?.Value?.ToString();
                var token = tokenExtension?.Value?.ToString();

                return new TokenEndpoints()
                {
                    Authorize = auth,
                    Token = token
                };
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return new TokenEndpoints();
        }

        /// <summary>
        /// Attempt to get the token endpoints from the supplied discovery document endpoint.
        /// </summary>
        /// <param name="issuer">The issuer of the SMART on FHIR launch</param>
        /// <param name="smartOnFhirConfig">true to use the SMART on FHIR Configuration or false to use the Open ID Configuration document</param>
        /// <returns>The token endpoints</returns>
        internal async Task<TokenEndpoints> GetDiscoveryDocumentEndpointsAsync(string issuer, bool smartOnFhirConfig = false)
        {
            try
            {
                string discoveryEndpoint = issuer;
                // An issuer that already ends in either discovery suffix is used as given, so both
                // calls for a configured document address fetch the same URL.
                if (!(discoveryEndpoint.EndsWith(Constants.URL.SMART_CONFIGURATION_URL_ENDING, StringComparison.OrdinalIgnoreCase) ||
                      issuer.EndsWith(Constants.URL.OPENID_CONFIGURATION_URL_ENDING, StringComparison.OrdinalIgnoreCase)))
                {
                    discoveryEndpoint += smartOnFhirConfig ? Constants.URL.SMART_CONFIGURATION_URL_ENDING : Constants.URL.OPENID_CONFIGURATION_URL_ENDING;
                }

                string authority = issuer;
                if (issuer.EndsWith(Constants.URL.SMART_CONFIGURATION_URL_ENDING, StringComparison.OrdinalIgnoreCase))
                {
                    authority = issuer.Substring(0, issuer.Length - Constants.URL.SMART_CONFIGURATION_URL_ENDING.Length);
                }
                else if (issuer.EndsWith(Constants.URL.OPENID_CONFIGURATION_URL_ENDING, StringComparison.OrdinalIgnoreCase))
                {
                    authority = issuer.Substring(0, issuer.Length - Constants.URL.OPENID_CONFIGURATION_URL_ENDING.Length);
                }

                _logger.LogInformation("Attempting to find Discovery Document at {0}", discoveryEndpoint);

                DiscoveryDocumentResponse response;
                using (var track = _logger.LogPerformanceTrace(string.Format(CultureInfo.InvariantCulture, "HTTP GET {0}", discoveryEndpoint)))
                using (HttpResponseMessage httpResponse = await _client.GetAsync(discoveryEndpoint).ConfigureAwait(false))
                {
                    if (!httpResponse.IsSuccessStatusCode)
                    {
                        _logger.LogError("Non-Success Status Code received from {0}. Status Code {1}", discoveryEndpoint, httpResponse.StatusCode);
                        return new TokenEndpoints();
                    }

                    _logger.LogInformation("Response received from discovery endpoint. Attempting to parse into Discovery Document");

                    // The authority is the unsuffixed issuer, and a missing key set is allowed
                    // because only the authorize and token endpoints are read here.
                    response = await httpResponse.ToDiscoveryResponseAsync(new DiscoveryPolicy() { Authority = authority, RequireKeySet = false }).ConfigureAwait(false);
                }

                // Policy failures, such as an authority mismatch, show up as errors and give empty
                // endpoints.
                if (response.IsError)
                {
                    _logger.LogError("Discovery Document error found: {0}", response.Error);
                    return new TokenEndpoints();
                }

                return new TokenEndpoints()
                {
                    Authorize = response.AuthorizeEndpoint,
                    Token = response.TokenEndpoint
                };
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return new TokenEndpoints();
        }
    }
}
