/*
 * Five read-only strings for access token validation: identity provider, audience, name claim
 * type, API name and API secret.
 */
namespace Meldanix.Authentication.Configuration
{
    public interface IAccessTokenValidationSettings
    {
        string IdP { get; }
        string Audience { get; }
        string NameClaimType { get; }
        string ApiName { get; }
        string ApiSecret { get; }
    }
}
