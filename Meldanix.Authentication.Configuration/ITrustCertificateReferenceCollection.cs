/*
 * A certificate reference collection that adds a settable TrustMode.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Security.Cryptography.X509Certificates;

    public interface ITrustCertificateReferenceCollection : ICertificateReferenceCollection
    {
        TrustMode TrustMode { get; set; }
    }
}
