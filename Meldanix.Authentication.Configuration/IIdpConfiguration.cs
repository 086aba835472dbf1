/*
 * Identity provider settings: a root URI, a reference to the trust certificate, and the tenant
 * collection.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    public interface IIdpConfiguration
    {
        Uri Root { get; }
        ICertificateReference TrustCertificate { get; }

        ITenantCollection Tenants { get; }
    }
}
