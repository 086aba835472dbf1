/*
 * Describes one certificate by store location, store name, search type and search value, and
 * resolves it with LoadCertificate. The defaults are the current user's TrustedPeople store,
 * searched by thumbprint.
 */
using System;
using System.Configuration;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Configuration section for a certificate reference.
    /// </summary>
    public class CertificateReferenceElement : ConfigurationElement, ICertificateReference
    {
        private const string findType = "findType";
        private const string findValue = "findValue";
        private const string storeLocation = "storeLocation";
        private const string storeName = "storeName";
        private const string description = "description";

        /// <summary>
        /// Parameterless constructor used when the collection creates elements while reading
        /// configuration.
        /// </summary>
        public CertificateReferenceElement()
        { }

        public CertificateReferenceElement(ICertificateReference certificate)
        {
            // Only the four lookup settings are copied; Description keeps its default of an empty
            // string.
            this.StoreLocation = certificate.StoreLocation;
            this.StoreName = certificate.StoreName;
            this.FindType = certificate.FindType;
            this.FindValue = certificate.FindValue;
        }

        [ConfigurationProperty(storeLocation, DefaultValue = StoreLocation.CurrentUser)]
        public StoreLocation StoreLocation
        {
            get { return (StoreLocation)this[storeLocation]; }
            set { this[storeLocation] = value; }
        }

        [ConfigurationProperty(storeName, DefaultValue = StoreName.TrustedPeople)]
        public StoreName StoreName
        {
            get { return (StoreName)this[storeName]; }
            set { this[storeName] = value; }
        }

        [ConfigurationProperty(findType, DefaultValue = X509FindType.FindByThumbprint)]
        public X509FindType FindType
        {
            get { return (X509FindType)this[findType]; }
            set { this[findType] = value; }
        }

        /// <summary>
        /// The empty default makes LoadCertificate return null until a value is configured.
        /// </summary>
        [ConfigurationProperty(findValue, DefaultValue = "")]
        public String FindValue
        {
            get { return (String)this[findValue]; }
            set { this[findValue] = value; }
        }
        
        [ConfigurationProperty(description, DefaultValue = "")]
        public string Description
        {
            get
            {
                return (string)this[description];
            }
            set { this[description] = value; }
        }

        /// <summary>
        /// Loads the certificate.
        /// </summary>
        /// <returns>A certificate</returns>
        public X509Certificate2 LoadCertificate()
        {
            // A null or whitespace-only find value returns null without opening any store.
            if (string.IsNullOrWhiteSpace(this.FindValue))
            {
                return null;
            }
            var store = new X509Store(this.StoreName, this.StoreLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // validOnly is false, so expired or otherwise invalid certificates still match.
                var certificates = store.Certificates.Find(this.FindType, this.FindValue, validOnly: false);
                if (certificates.Count > 0)
                {
                    // When several certificates match, the first one in the result is returned.
                    return certificates[0];
                }
                return null;
            }
            finally
            {
                // The store is closed whether the search succeeds, finds nothing or throws.
                store.Close();
            }
        }
    }
}
