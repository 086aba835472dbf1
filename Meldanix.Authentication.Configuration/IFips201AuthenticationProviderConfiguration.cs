/*
 * Certificate provider configuration that adds an Identifier: Subject, UserPrincipalName, FASC_N
 * or CardUUID.
 */
namespace Meldanix.Authentication.Configuration
{
    using Meldanix.Authentication.Providers.FIPS201;
    using System.IdentityModel.Selectors;

    public interface IFips201AuthenticationProviderConfiguration : ICertificateAuthenticationProviderConfiguration
    {
        Identifier Identifier { get; }
    }
}
