/*
 * Extends the provider contract with an X509 certificate validator and a test user name.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.IdentityModel.Selectors;

    public interface ICertificateAuthenticationProviderConfiguration : IAuthenticationProvider
    {
        X509CertificateValidator Validator { get; }
        string TestUserName { get; }
    }
}
