using IdentityModel.Client;
using static Meldanix.Fhir.SmartOnFhir.Exceptions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Custom SmartOnFhirService builder class.
    /// </summary>
    public class SmartOnFhirServiceBuilder
    {
        /// <summary>
        /// One shared client for all builders, with redirects turned off so a redirect response
        /// comes back to the caller instead of being followed.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient(
                new HttpClientHandler
                {
                    AllowAutoRedirect = false
                }
            );

        /// <summary>
        /// These stay null until the matching With... method is called; Build does not check them.
        /// </summary>
        internal IIdentityProviderClient IdPClient { get; private set; }
        internal IEhrAuthorizationClient EhrAuthzClient { get; private set; }

        internal ILogger Logger { get; }

        /// <summary>
        /// Counters are on by default; WithoutPerformanceCounters turns them off.
        /// </summary>
        private bool _usePerformanceCounters = true;

        /// <summary>
        /// Constructor required for dependency injection.
        /// </summary>
        public SmartOnFhirServiceBuilder()
        {
            Logger = NullLogger.Instance;
        }

        /// <summary>
        /// Constructor defines the <see cref="ILogger"/> implementation used for logging.
        /// </summary>
        /// <param name="logger"><see cref="ILogger"/> implementation used to generate log entries.</param>
        public SmartOnFhirServiceBuilder(ILogger logger)
        {
            Logger = logger ?? NullLogger.Instance;
        }

        /// <summary>
        /// Construct a <see cref="ISmartOnFhirService"/> implementation from this instance of <see cref="SmartOnFhirServiceBuilder"/>.
        /// </summary>
        public ISmartOnFhirService Build()
        {
            // With counters on, both clients and the service are wrapped in counter-reporting
            // versions around the inner service.
            if (_usePerformanceCounters)
            {
                var perfCounterProvider = new PerformanceCounterProvider(Logger);
                // The properties are replaced by their wrappers, so a second Build call wraps them
                // again and each call is counted twice.
                IdPClient = new PerformanceCounterIdentityProviderClient(IdPClient, perfCounterProvider);
                EhrAuthzClient = new PerformanceCounterEhrAuthorizationClient(EhrAuthzClient, perfCounterProvider);
                return new PerformanceCounterSmartOnFhirService(new SmartOnFhirService(IdPClient, EhrAuthzClient, Logger), perfCounterProvider);

            }

            // Without counters the clients are used as configured, with no wrapping.
            return new SmartOnFhirService(IdPClient, EhrAuthzClient, Logger);
        }

        /// <summary>
        /// Build a <see cref="ISmartOnFhirService"/> without utilizing Performance Counters.
        /// </summary>
        /// <returns></returns>
        public SmartOnFhirServiceBuilder WithoutPerformanceCounters()
        {
            _usePerformanceCounters = false;
            return this;
        }

        /// <summary>
        /// Helper extension method to generate a default <see cref="IIdentityProviderClient"/> customized with Meldanix metadata.
        /// </summary>
        /// <param name="authority">Identity provider server "public" uri, e.g. http://idp.example.org. Must not be null or whitespace.</param>
        /// <param name="clientId">Non-null whitespace resource identifier for registered client to invoke idp.</param>
        /// <param name="clientSecret">Secret for registered client. May be null. If non-null, must not be whitespace.</param>
        /// <param name="scopes">Non-null whitespace list of permissions to request from idp. e.g. "openid profile" or "openid profile offline_access".</param>
        /// <param name="ehrUsernameClaim">Non-null whitespace claim to use to recover ehr user name from idp response.</param>
        /// <param name="discoveryEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace. Defaults to authority + "/.well-known/openid-configuration" if whitespace.</param>
        /// <param name="jwksEndpoint">If non-null and non-whitespace, assert  endpoint is valid uri. If null or whitespace, discover uri through discovery endpoint.</param>
        /// <param name="tokenEndpoint">If non-null and non-whitespace, assert  endpoint is valid uri. If null or whitespace discover uri through discovery endpoint.</param>
        /// <param name="cacheDuration">Specify how long to cache discovered endpoints, in minutes. If less than 0, revert to default of 1440 minutes (1 day).</param>
        /// <param name="httpClientFunc">The function that produces the default http client to be used for client requests. If null will default to a reusable client with AllowAutoRedirect set to false. </param>
        /// <exception cref="ArgumentNullException"> Any non-test parameter is null or whitespace. </exception>
        /// <exception cref="UriFormatException"> Any non-null endpoint fails to satisfy the well-formed Uri predicate during parameter parsing. </exception>
        public SmartOnFhirServiceBuilder WithMeldanixIdpClient(string authority, string clientId, string clientSecret, string scopes, string ehrUsernameClaim,
            string discoveryEndpoint = null, string jwksEndpoint = null, string tokenEndpoint = null, int cacheDuration = 1440,
            Func<HttpClient> httpClientFunc = null)
        {
            Guard.StringIsNotNullOrWhitespace(authority, nameof(authority));
            Guard.StringIsNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringIsNotNullOrWhitespace(scopes, nameof(scopes));
            Guard.StringIsNotNullOrWhitespace(ehrUsernameClaim, nameof(ehrUsernameClaim));

            var endpoints = new IdentityProviderClientConfigurationEndpoints
            {
                DiscoveryEndpoint = discoveryEndpoint,
                JwksEndpoint = jwksEndpoint,
                TokenEndpoint = tokenEndpoint
            };

            // The loose endpoint strings are bundled and passed to the overload that takes an
            // endpoints object.
            return WithMeldanixIdpClient(authority, clientId, clientSecret, scopes, ehrUsernameClaim, endpoints, cacheDuration, httpClientFunc);

        }

        /// <summary>
        /// Helper extension method to generate a default <see cref="IIdentityProviderClient"/> customized with Meldanix metadata
        /// </summary>
        /// <param name="authority">Identity provider server "public" uri, e.g. http://idp.example.org. Must not be null or whitespace.</param>
        /// <param name="clientId">Non-null whitespace resource identifier for registered client to invoke idp.</param>
        /// <param name="clientSecret">Secret for registered client. May be null. If non-null, must not be whitespace.</param>
        /// <param name="scopes">Non-null whitespace list of permissions to request from idp. e.g. "openid profile" or "openid profile offline_access".</param>
        /// <param name="ehrUsernameClaim">Non-null whitespace claim to use to recover ehr user name from idp response.</param>
        /// <param name="endpoints">Reference to endpoint configuration. If null or no endpoint defined, revert to data-driven discovery.</param>
        /// <param name="cacheDuration">Specify how long to cache discovered endpoints, in minutes. If less than 0, revert to default of 1440 minutes (1 day).</param>
        /// <param name="httpClientFunc">The function that produces the default http client to be used for client requests. If null will default to a reusable client with AllowAutoRedirect set to false.</param>
        /// <exception cref="ArgumentNullException"> Any non-test parameter is null or whitespace. </exception>
        /// <exception cref="UriFormatException"> Any non-null endpoint fails to satisfy the well-formed Uri predicate during parameter parsing. </exception>
        public SmartOnFhirServiceBuilder WithMeldanixIdpClient(string authority, string clientId, string clientSecret, string scopes, string ehrUsernameClaim,
            IIdentityProviderClientConfigurationEndpoints endpoints, int cacheDuration = 1440, Func<HttpClient> httpClientFunc = null)
        {
            Guard.StringIsNotNullOrWhitespace(authority, nameof(authority));
            Guard.StringIsNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringIsNotNullOrWhitespace(scopes, nameof(scopes));
            Guard.StringIsNotNullOrWhitespace(ehrUsernameClaim, nameof(ehrUsernameClaim));
            // Unlike the doc comment, a null endpoints object is rejected here.
            if (endpoints == null)
                throw new ArgumentNullException(nameof(endpoints));


            // Negative durations fall back to 1440 minutes; zero is kept as it is.
            if (cacheDuration < 0)
                cacheDuration = 1440;

            httpClientFunc = httpClientFunc ?? (() =>
            {
                return _client;
            });

            var clientConfiguration = new IdentityProviderClientConfiguration(authority, clientId, clientSecret, scopes, ehrUsernameClaim, endpoints);
            // The discovery cache is rooted at the configured discovery endpoint if one is set,
            // otherwise at the authority.
            var discoveryEndpoint = endpoints.DiscoveryEndpoint.IsNotNullOrEmpty() ? endpoints.DiscoveryEndpoint : authority;
            var discoveryCache = new DiscoveryCache(discoveryEndpoint)
            {
                CacheDuration = TimeSpan.FromMinutes(cacheDuration)
            };
            // Explicit endpoints are passed along with the cache, so the cache is only needed for
            // those left unset.
            var serverEndpoints = new IdentityProviderServerEndpoints(discoveryCache, Logger, endpoints);

            // The client gets the factory rather than one client, so it can produce a client for
            // each request.
            IdPClient = new MeldanixIdentityProviderClient(clientConfiguration, serverEndpoints, Logger, httpClientFunc);
            return this;
        }

        /// <summary>
        /// Helper extension method to generate a default <see cref="IEhrAuthorizationClient"/> customized with Meldanix metadata.
        /// </summary>
        /// <param name="clientId">Non-null whitespace resource identifier for registered client to invoke idp.</param>
        /// <param name="clientSecret">Secret for registered client. May be null. If non-null, must not be whitespace.</param>
        /// <param name="scopes">Non-null whitespace list of permissions to request from idp. e.g. "openid profile" or "openid profile offline_access".</param>
        /// <param name="redirectUri">Non-null, assert valid-uri, whitespace redirect uri.</param>
        /// <param name="approvedLaunchIssuers">Non-null list of launch issuers to allow.</param>
        /// <param name="approvedTokenIssuers">Non-null list of token issuers to allow.</param>
        /// <param name="authorizeEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="capabilityStatementEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="discoveryEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="jwksEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="tokenEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="cacheDuration">Specify how long to cache discovered endpoints, in minutes. If less than 0, revert to default of 1440 minutes (1 day).</param>
        /// <param name="httpClientFunc">The function that produces the default http client to be used for client requests. If null will default to a reusable client with AllowAutoRedirect set to false.</param>
        /// <exception cref="ArgumentNullException"> Any non-test parameter is null or whitespace. </exception>
        /// <exception cref="UriFormatException"> Any non-null endpoint fails to satisfy the well-formed Uri predicate during parameter parsing. </exception>
        public SmartOnFhirServiceBuilder WithHttpEhrAuthorizationClient(string clientId, string clientSecret, string scopes, string redirectUri, IEnumerable<string> approvedLaunchIssuers, IEnumerable<string> approvedTokenIssuers,
            string authorizeEndpoint = null, string capabilityStatementEndpoint = null, string discoveryEndpoint = null, string jwksEndpoint = null, string tokenEndpoint = null, int cacheDuration = 1440, Func<HttpClient> httpClientFunc = null)
        {
            // Only null or whitespace is checked here; a malformed URI is caught below.
            Guard.StringIsNotNullOrWhitespace(redirectUri, nameof(redirectUri));

            try
            {
                return WithHttpEhrAuthorizationClient(clientId, clientSecret, scopes, new Uri(redirectUri), approvedLaunchIssuers, approvedTokenIssuers, authorizeEndpoint, capabilityStatementEndpoint, discoveryEndpoint, jwksEndpoint, tokenEndpoint,
                    cacheDuration, httpClientFunc);
            }
            catch (UriFormatException)
            {
                // A badly formed redirect URI surfaces as RedirectUriBadFormatException. A
                // UriFormatException thrown by the inner overload is caught and turned into this
                // same exception.
                throw new RedirectUriBadFormatException(redirectUri);
            }
        }

        /// <summary>
        /// Helper extension method to generate a default <see cref="IEhrAuthorizationClient"/> customized with Meldanix metadata.
        /// </summary>
        /// <param name="clientId">Non-null whitespace resource identifier for registered client to invoke idp.</param>
        /// <param name="clientSecret">Secret for registered client. May be null. If non-null, must not be whitespace.</param>
        /// <param name="scopes">Non-null whitespace list of permissions to request from idp. e.g. "openid profile" or "openid profile offline_access".</param>
        /// <param name="redirectUri">Non-null redirect uri.</param>
        /// <param name="approvedLaunchIssuers">Non-null list of launch issuers to allow.</param>
        /// <param name="approvedTokenIssuers">Non-null list of token issuers to allow.</param>
        /// <param name="authorizeEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="capabilityStatementEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="discoveryEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="jwksEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="tokenEndpoint">If non-null, assert endpoint is valid uri. May be null, may be whitespace; will be discovered through metadata.</param>
        /// <param name="cacheDuration">Specify how long to cache discovered endpoints, in minutes. If less than 0, revert to default of 1440 minutes (1 day).</param>
        /// <param name="httpClientFunc">The function that produces the default http client to be used for client requests. If null will default to a reusable client with AllowAutoRedirect set to false.</param>
        /// <exception cref="ArgumentNullException"> Any non-test parameter is null or whitespace. </exception>
        /// <exception cref="UriFormatException"> Any non-null endpoint fails to satisfy the well-formed Uri predicate during parameter parsing. </exception>
        public SmartOnFhirServiceBuilder WithHttpEhrAuthorizationClient(string clientId, string clientSecret, string scopes, Uri redirectUri, IEnumerable<string> approvedLaunchIssuers, IEnumerable<string> approvedTokenIssuers,
            string authorizeEndpoint = null, string capabilityStatementEndpoint = null, string discoveryEndpoint = null, string jwksEndpoint = null, string tokenEndpoint = null, int cacheDuration = 1440, Func<HttpClient> httpClientFunc = null)
        {
            Guard.StringIsNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringIsNotNullOrWhitespace(scopes, nameof(scopes));
            if (redirectUri == null)
                throw new ArgumentNullException(nameof(redirectUri));
            if (approvedLaunchIssuers == null)
                throw new ArgumentNullException(nameof(approvedLaunchIssuers));
            if (approvedTokenIssuers == null)
                throw new ArgumentNullException(nameof(approvedTokenIssuers));

            var endpoints = new EhrAuthorizationClientConfigurationEndpoints()
            {
                AuthorizeEndpoint = authorizeEndpoint,
                CapabilityStatementEndpoint = capabilityStatementEndpoint,
                DiscoveryEndpoint = discoveryEndpoint,
                JwksEndpoint = jwksEndpoint,
                TokenEndpoint = tokenEndpoint
            };

            // Forwards the bundled endpoints to the overload that builds the client.
            return WithHttpEhrAuthorizationClient(clientId, clientSecret, scopes, redirectUri, approvedLaunchIssuers, approvedTokenIssuers, endpoints, cacheDuration, httpClientFunc);
        }

        /// <summary>
        /// Helper extension method to generate a default <see cref="IEhrAuthorizationClient"/> customized with Meldanix metadata.
        /// </summary>
        /// <param name="clientId">Non-null whitespace resource identifier for registered client to invoke idp.</param>
        /// <param name="clientSecret">Secret for registered client. May be null. If non-null, must not be whitespace.</param>
        /// <param name="scopes">Non-null whitespace list of permissions to request from idp. e.g. "openid profile" or "openid profile offline_access".</param>
        /// <param name="redirectUri">Non-null redirect uri.</param>
        /// <param name="approvedLaunchIssuers">Non-null list of launch issuers to allow.</param>
        /// <param name="approvedTokenIssuers">Non-null list of token issuers to allow.</param>
        /// <param name="endpoints">Reference to endpoint configuration. If null, or any internal endpoints are null or whitespace, these values will be automatically discovered during <see cref="IEhrAuthorizationClient.AuthorizeAsync(string, string)"/>.</param>
        /// <param name="cacheDuration">Specify how long to cache discovered endpoints, in minutes. If less than 0, revert to default of 1440 minutes (1 day).</param>
        /// <param name="httpClientFunc">The function that produces the default http client to be used for client requests. If null will default to a reusable client with AllowAutoRedirect set to false.</param>
        /// <exception cref="ArgumentNullException"> Any non-test parameter is null or whitespace. </exception>
        /// <exception cref="UriFormatException"> Any non-null endpoint fails to satisfy the well-formed Uri predicate during parameter parsing. </exception>
        public SmartOnFhirServiceBuilder WithHttpEhrAuthorizationClient(string clientId, string clientSecret, string scopes, string redirectUri, IEnumerable<string> approvedLaunchIssuers, IEnumerable<string> approvedTokenIssuers,
            IEhrAuthorizationClientConfigurationEndpoints endpoints, int cacheDuration = 1440, Func<HttpClient> httpClientFunc = null)
        {
            Guard.StringIsNotNullOrWhitespace(redirectUri, nameof(redirectUri));

            try
            {
                // Any UriFormatException raised further in, including from endpoint parsing, is
                // reported as a bad redirect URI.
                return WithHttpEhrAuthorizationClient(clientId, clientSecret, scopes, new Uri(redirectUri), approvedLaunchIssuers, approvedTokenIssuers, endpoints, cacheDuration, httpClientFunc);
            }
            catch (UriFormatException)
            {
                throw new RedirectUriBadFormatException(redirectUri);
            }
        }

        /// <summary>
        /// Helper extension method to generate a default <see cref="IEhrAuthorizationClient"/> customized with Meldanix metadata.
        /// </summary>
        /// <param name="clientId">Non-null whitespace resource identifier for registered client to invoke idp.</param>
        /// <param name="clientSecret">Secret for registered client. May be null. If non-null, must not be whitespace.</param>
        /// <param name="scopes">Non-null whitespace list of permissions to request from idp. e.g. "openid profile" or "openid profile offline_access".</param>
        /// <param name="redirectUri">Non-null redirect uri.</param>
        /// <param name="approvedLaunchIssuers">Non-null list of launch issuers to allow.</param>
        /// <param name="approvedTokenIssuers">Non-null list of token issuers to allow.</param>
        /// <param name="endpoints">Reference to endpoint configuration. If null, or any internal endpoints are null or whitespace, these values will be automatically discovered during <see cref="IEhrAuthorizationClient.AuthorizeAsync(string, string)"/>.</param>
        /// <param name="cacheDuration">Specify how long to cache discovered endpoints, in minutes. If less than 0, revert to default of 1440 minutes (1 day).</param>
        /// <param name="httpClientFunc">The function that produces the default http client to be used for client requests. If null will default to a reusable client with AllowAutoRedirect set to false.</param>
        /// <exception cref="ArgumentNullException"> Any non-test parameter is null or whitespace. </exception>
        /// <exception cref="UriFormatException"> Any non-null endpoint fails to satisfy the well-formed Uri predicate during parameter parsing. </exception>
        public SmartOnFhirServiceBuilder WithHttpEhrAuthorizationClient(string clientId, string clientSecret, string scopes, Uri redirectUri, IEnumerable<string> approvedLaunchIssuers, IEnumerable<string> approvedTokenIssuers,
            IEhrAuthorizationClientConfigurationEndpoints endpoints, int cacheDuration = 1440, Func<HttpClient> httpClientFunc = null)
        {
            Guard.StringIsNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringIsNotNullOrWhitespace(scopes, nameof(scopes));
            if (redirectUri == null)
                throw new ArgumentNullException(nameof(redirectUri));
            if (approvedLaunchIssuers == null)
                throw new ArgumentNullException(nameof(approvedLaunchIssuers));
            if (approvedTokenIssuers == null)
                throw new ArgumentNullException(nameof(approvedTokenIssuers));
            // A null endpoints object is rejected here even though the doc comment says null means
            // discovery.
            if (endpoints == null)
                throw new ArgumentNullException(nameof(endpoints));

            if (cacheDuration < 0)
                cacheDuration = 1440;

            httpClientFunc = httpClientFunc ?? (() =>
            {
                return _client;
            });

            // The factory is called once here, so both endpoint helpers share that one client. The
            // authorization client keeps the factory itself.
            var httpClient = httpClientFunc();
            var authEndpoints = new EhrAuthorizationServerTokenEndpoints(httpClient, endpoints, new FhirClientProvider(), Logger, cacheDuration);
            var validationEndpoints = new EhrAuthorizationServerTokenValidationEndpoints(httpClient, endpoints, Logger, cacheDuration);
            var clientConfiguration = new EhrAuthorizationClientConfiguration(clientId, clientSecret, scopes, redirectUri, approvedLaunchIssuers, approvedTokenIssuers, endpoints);

            EhrAuthzClient = new HttpEhrAuthorizationClient(clientConfiguration, authEndpoints, validationEndpoints, Logger, httpClientFunc);
            return this;
        }
    }
}
