/*
 * Binds the idp configuration node: an optional root URI, a tenant collection, a trust certificate
 * reference and a logging level that defaults to None. IIdpConfiguration exposes the same values
 * under interface types through its TrustCertificate and Tenants members. After loading, the
 * element records whether a trust certificate was actually present in the file.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Configuration;
    using System.Linq;
    using Microsoft.Extensions.Logging;

    public class IdPElement : ConfigurationElement, IIdpConfiguration
    {
        private const string traceLevel = "traceLevel";
        private const string root = "root";
        private const string tenants = "tenants";
        private const string trustCertificate = "trustCertificate";

        [ConfigurationProperty(root, IsRequired = false)]
        public Uri Root
        {
            get
            {
                return (Uri)this[root];
            }
        }

        [ConfigurationProperty(tenants, IsRequired = false)]
        public TenantElementCollection Tenants
        {
            get
            {
                return this[tenants] as TenantElementCollection;
            }

            set
            {
                this[tenants] = value;
            }
        }

        [ConfigurationProperty(trustCertificate, DefaultValue = null, IsRequired = false)]
        public CertificateReferenceElement TrustCertificate
        {
            get
            {
                return (CertificateReferenceElement)this[trustCertificate];
            }
        }

        ICertificateReference IIdpConfiguration.TrustCertificate
        {
            get
            {
                return TrustCertificate;
            }
        }

        ITenantCollection IIdpConfiguration.Tenants
        {
            get
            {
                // Returns null instead of throwing if the stored value is not a
                // TenantElementCollection.
                return this[tenants] as TenantElementCollection;
            }
        }

        public bool TrustIsConfigured { get; private set; } = false;

        [ConfigurationProperty(traceLevel, DefaultValue = LogLevel.None, IsRequired = false)]
        public LogLevel TraceLevel
        {
            get
            {
                return (LogLevel)this[traceLevel];
            }

            set
            {
                this[traceLevel] = value;
            }
        }

        protected override void PostDeserialize()
        {
            // Evaluate whether or not the trust certificate has actually been read from configuration, and if so, set the flag to indicate so.
            ConfigurationElement configElement = this[trustCertificate] as ConfigurationElement;
            // Element-typed properties return an instance even when the file omits them, so a null
            // check alone cannot tell. IsPresent is true only when the element was read from
            // configuration. An element that is never deserialized keeps TrustIsConfigured false.
            TrustIsConfigured = configElement != null && configElement.ElementInformation.IsPresent;

            base.PostDeserialize();
        }
    }
}
