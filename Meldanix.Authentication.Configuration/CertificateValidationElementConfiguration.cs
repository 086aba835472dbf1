using System.Security.Cryptography.X509Certificates;
using Meldanix.Authentication.Configuration.Validators;
using System.ServiceModel.Security;
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// These defaults must stay in step with the DefaultValue attributes on
    /// CertificateValidationElement. That way code that falls back to this class behaves the same
    /// as an empty configuration node.
    /// </summary>
    public class DefaultCertificateValidationOptions : ICertificateValidationOptions
    {
        // Public properties
        public X509CertificateValidationMode ValidationMode { get; } = X509CertificateValidationMode.ChainTrust;
        /// <summary>
        /// CurrentUser resolves against the account the process runs under. A service account
        /// therefore sees a different store from an interactive user.
        /// </summary>
        public StoreLocation StoreLocation { get; } = StoreLocation.CurrentUser;
        /// <summary>
        /// Online revocation checks need network access to the certificate's revocation endpoints.
        /// Validation can fail or stall when they are unreachable.
        /// </summary>
        public X509RevocationMode RevocationMode { get; } = X509RevocationMode.Online;
    }

    /// <summary>
    /// Defines intrinsic configuration elements for certificate validation.
    /// This object represents the configuration for certificate validation. 
    /// </summary>
    /// <remarks>
    /// CREATED: 08/27/2021
    /// MODIFIED: 02/08/2022
    /// </remarks>
    public class CertificateValidationElement :
       ConfigurationElement, ICertificateValidationOptions
    {
        // Public Properties

        /// <summary>
        /// Gets or sets the certificate validation mode to use by default.
        /// </summary>
        /// <remarks>
        /// CREATED: 08/27/2021
        /// MODIFIED: 02/08/2022
        /// </remarks>
        [ConfigurationProperty(validationMode,
            IsRequired = false,
            DefaultValue = X509CertificateValidationMode.ChainTrust)]
        [EnumValidator(typeof(X509CertificateValidationMode))]
        public X509CertificateValidationMode ValidationMode
        {
            get
            {
                // The cast is safe only because the ConfigurationProperty declares this enum type
                // and a default. A missing attribute yields ChainTrust, never null.
                return (X509CertificateValidationMode)this[validationMode];
            }
            set
            {
                this[validationMode] = value;
            }
        }

        /// <summary>
        /// Gets or sets the certificate validation store location by default.
        /// </summary>
        /// <remarks>
        /// CREATED: 08/27/2021
        /// MODIFIED: 08/31/2021
        /// </remarks>
        [ConfigurationProperty(storeLocation,
            IsRequired = false,
            DefaultValue = StoreLocation.CurrentUser)]
        [EnumValidator(typeof(StoreLocation))]
        public StoreLocation StoreLocation
        {
            get
            {
                // A missing attribute yields CurrentUser, the declared default.
                return (StoreLocation)this[storeLocation];
            }
            set
            {
                this[storeLocation] = value;
            }
        }

        /// <summary>
        /// Gets or sets the certificate validation revocation mode by default.
        /// </summary>
        /// <remarks>
        /// CREATED: 08/27/2021
        /// MODIFIED: 08/31/2021
        /// </remarks>
        [ConfigurationProperty(revocationMode,
            IsRequired = false,
            DefaultValue = X509RevocationMode.Online)]
        [EnumValidator(typeof(X509RevocationMode))]
        public X509RevocationMode RevocationMode
        {
            get
            {
                // A missing attribute yields Online, the declared default.
                return (X509RevocationMode)this[revocationMode];
            }
            set
            {
                this[revocationMode] = value;
            }
        }

        // Constants

        /// <summary>
        /// The certificate validation mode to use by default.
        /// </summary>
        /// <remarks>
        /// CREATED: 08/27/2021
        /// </remarks>
        private const string validationMode = "validationMode";

        /// <summary>
        /// The certificate validation store location by default.
        /// </summary>
        /// <remarks>
        /// CREATED: 08/27/2021
        /// </remarks>
        private const string storeLocation = "storeLocation";

        /// <summary>
        /// The certificate validation revocation mode by default.
        /// </summary>
        /// <remarks>
        /// CREATED: 08/27/2021
        /// </remarks>
        private const string revocationMode = "revocationMode";
    }
}
