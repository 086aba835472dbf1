/*
 * A collection of certificate references whose LoadCertificates gathers the loaded certificates
 * into one X509Certificate2Collection.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;

    public interface ICertificateReferenceCollection : ICollection<ICertificateReference>
    {
        X509Certificate2Collection LoadCertificates();
    }
}
