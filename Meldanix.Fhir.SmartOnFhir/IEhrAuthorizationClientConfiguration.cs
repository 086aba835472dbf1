using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// The configuration instance used by the <see cref="ISmartOnFhirEhrAuthorizationClient" /> to determine how an
    /// EHR user is authenticated and where to authenticate the user.
    /// </summary>
    public class EhrAuthorizationClientConfiguration : IEhrAuthorizationClientConfiguration
    {
        /// <summary>
        /// The client Id to authenticate the EHR user against.
        /// </summary>
        public string ClientId
        {
            get;
        }

        /// <summary>
        /// The client secret to authenticate the EHR user against. This Can be null if not needed.
        /// </summary>
        public string? ClientSecret
        {
            get;
        }

        /// <summary>
        /// A collection of approved SMART on FHIR Launchers (EHR vendors) that the EHR Client application will allow to
        /// SMART on FHIR launch the EHR Client application.
        /// </summary>
        public IEnumerable<string> ApprovedLaunchIssuers
        {
            get;
        }

        /// <summary>
        /// A collection of approved token issuers.
        /// <para>
        /// When validating a token issuer, exact match is determined by ignoring the casing and trailing forward slash (ie. /). Window
        /// wildcards are also supported by including a wildcard in this list (Example: https://localhost:*).
        /// </para>
        /// <para>
        /// Note: When using wildcards, ensure that the endpoints are truely https endpoints such as https://localhost:* and not
        /// https*://localhost/. This will ensure that http://localhost is not a match with the latter.
        /// </para>
        /// </summary>
        public IEnumerable<string> ApprovedTokenIssuers
        {
            get;
        }

        /// <summary>
        /// The SMART on FHIR redirect URI used to redirect the user to back to the EHR when they have successfully been authenticated.
        /// </summary>
        public Uri RedirectUri
        {
            get;
        }

        /// <summary>
        /// A collection of scopes to specify when authenticating the EHR user.
        /// </summary>
        public string Scopes
        {
            get;
        }

        /// <summary>
        /// Additional configuration endpoints (optional)
        /// </summary>
        public IEhrAuthorizationClientConfigurationEndpoints? Endpoints
        {
            get;
        }

        /// <summary>
        /// Create the configuration instance for the <see cref="ISmartOnFhirEhrAuthorizationClient" />.
        /// </summary>
        /// <param name="clientId">The client Id to authenticate the EHR user against.</param>
        /// <param name="clientSecret">The client secret to authenticate the EHR user against (optional).</param>
        /// <param name="scopes">The collection of scopes to use when authenticating an EHR user.</param>
        /// <param name="redirectUri">The SMART on FHIR redirect URI used to redirect the user to back to the EHR when they have successfully been authenticated.</param>
        /// <param name="approvedLaunchIssuers">The approved list of SMART on FHIR Launchers (EHR vendors).</param>
        /// <param name="approvedTokenIssuers">The approved list of Authorization token issuers. Include Windows wildcards to match multiple token issuers.</param>
        /// <param name="endpoints">The endpoints used to contact the EHRs Authorization server (optional).</param>
        /// <exception cref="System.ArgumentNullException">the <paramref name="clientId"/> is null or <paramref name="scopes"/> is null</exception>
        /// <exception cref="System.ArgumentException">the <paramref name="clientId"/> is empty/whitespace or <paramref name="scopes"/> is empty/whitespace</exception>
        public EhrAuthorizationClientConfiguration(string clientId, string? clientSecret, string scopes, Uri redirectUri, IEnumerable<string> approvedLaunchIssuers, IEnumerable<string> approvedTokenIssuers, IEhrAuthorizationClientConfigurationEndpoints? endpoints = null)
        {
            // Client id and scopes are checked before trimming, so a value of only spaces is
            // rejected, not stored as empty.
            Guard.StringIsNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringIsNotNullOrWhitespace(scopes, nameof(scopes));

            // Null arguments throw ArgumentNullException here; the emptiness checks below only run
            // once this has passed.
            RedirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
            ApprovedLaunchIssuers = approvedLaunchIssuers ?? throw new ArgumentNullException(nameof(approvedLaunchIssuers));
            ApprovedTokenIssuers = approvedTokenIssuers ?? throw new ArgumentNullException(nameof(approvedTokenIssuers));

            // Any() enumerates the collection, so a lazy sequence is run here and again by later
            // readers.
            if (!approvedLaunchIssuers.Any())
            {
                throw new ArgumentException($"At least one approved SMART on FHIR launch issuer is required.", nameof(approvedLaunchIssuers));
            }

            if (!approvedTokenIssuers.Any())
            {
                throw new ArgumentException($"At least one approved authorization token issuer is required.", nameof(approvedTokenIssuers));
            }

            // Client id, secret and scopes are trimmed; redirect URI and issuer lists are stored
            // as given.
            ClientId = clientId.Trim();
            // A null secret stays null; a secret of only spaces becomes an empty string.
            ClientSecret = clientSecret?.Trim();
            Scopes = scopes.Trim();
            // Endpoints may be null; readers must test for null before using any endpoint.
            Endpoints = endpoints;
        }
    }

    /// <summary>
    /// A object model of endpoints used by the <see cref="ISmartOnFhirEhrAuthorizationClient" />
    /// to contact the EHRs Authorization server.
    /// </summary>
    public class EhrAuthorizationClientConfigurationEndpoints : IEhrAuthorizationClientConfigurationEndpoints
    {
        /// <summary>
        /// The Authorize endpoint of the EHRs Authorization server.
        /// </summary>
        public string? AuthorizeEndpoint { get; set; }

        /// <summary>
        /// The Capability Statement endpoint of the EHRs Authorization server.
        /// </summary>
        public string? CapabilityStatementEndpoint { get; set; }

        /// <summary>
        /// The Discovery endpoint of the EHRs Authorization server.
        /// </summary>
        public string? DiscoveryEndpoint { get; set; }

        /// <summary>
        /// The JWKS endpoint of the EHRs Authorization server.
        /// </summary>
        public string? JwksEndpoint { get; set; }

        /// <summary>
        /// The Token endpoint of the EHRs Authorization server.
        /// </summary>
        public string? TokenEndpoint { get; set; }
    }
}
