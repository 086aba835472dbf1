/*
 * Provider configuration that adds a certificate validator and a test user name, the same two
 * members as the certificate provider contract.
 */
namespace Meldanix.Authentication.Providers.Certificate
{
    using Meldanix.Authentication.Configuration;
    using System.IdentityModel.Selectors;

    public interface ICommonAccessCardProviderConfiguration : IAuthenticationProvider
    {
        X509CertificateValidator Validator { get; }
        string TestUserName { get; }
    }
}
