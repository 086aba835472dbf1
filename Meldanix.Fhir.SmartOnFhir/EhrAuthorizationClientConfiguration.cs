/*
 * Declares the read-only settings an EHR authorization client reads: client credentials, approved
 * launch and token issuer lists, a redirect Uri and scopes, with endpoint addresses grouped in a
 * separate interface.
 */
namespace Meldanix.Fhir.SmartOnFhir
{
    using System;
    using System.Collections.Generic;

    public interface IEhrAuthorizationClientConfiguration
    {
        string ClientId { get; }
        string ClientSecret { get; }
        IEnumerable<string> ApprovedLaunchIssuers { get; }
        IEnumerable<string> ApprovedTokenIssuers { get; }
        Uri RedirectUri { get; }
        string Scopes { get; }

        IEhrAuthorizationClientConfigurationEndpoints Endpoints { get; }
    }

    public interface IEhrAuthorizationClientConfigurationEndpoints
    {
        string AuthorizeEndpoint { get; }
        string CapabilityStatementEndpoint { get; }
        string DiscoveryEndpoint { get; }
        string JwksEndpoint { get; }
        string TokenEndpoint { get; }
    }
}
