/*
 * Provider configuration that adds two URL locators, one for metadata and one for the realm.
 */
namespace Meldanix.Authentication.Providers.WsFederation
{
    using Meldanix.Authentication.Configuration;
    using System.IdentityModel.Services;

    public interface IWsFederationProviderConfiguration : IAuthenticationProvider
    {
        IUrlLocator Metadata { get; }
        IUrlLocator Realm { get; }
    }
}
