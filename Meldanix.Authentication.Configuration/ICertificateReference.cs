/*
 * Locates one certificate by store location, store name, find type and find value, with a
 * description; LoadCertificate returns it as an X509Certificate2.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Security.Cryptography.X509Certificates;

    public interface ICertificateReference
    {
        StoreLocation StoreLocation { get; }
        StoreName StoreName { get; }
        X509FindType FindType { get; }
        string FindValue { get; }
        string Description { get; }

        X509Certificate2 LoadCertificate();
    }
}
