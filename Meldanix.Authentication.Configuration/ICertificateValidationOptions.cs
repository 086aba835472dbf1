/*
 * Three read-only certificate validation settings: the validation mode, the store location to
 * check against, and the revocation checking mode.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel.Security;

    public interface ICertificateValidationOptions
    {
        X509CertificateValidationMode ValidationMode { get; }

        StoreLocation StoreLocation { get; }

        X509RevocationMode RevocationMode { get; }
    }
}
