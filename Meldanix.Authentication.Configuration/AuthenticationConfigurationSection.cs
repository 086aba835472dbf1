/*
 * Exposes the authentication configuration section through a lazily loaded static instance and
 * typed accessors for its child elements. Each accessor reads and writes the section's property
 * bag using the name held in a private constant. The ADFS accessor differs from the others: it
 * stores a fresh element when none is set, so callers always get a non-null AdfsElement. The other
 * element getters return whatever the indexer holds.
 */
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Configuration section for authentication
    /// </summary>
    public class AuthenticationConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Section name exposed for callers that look the section up by name; nothing in this class
        /// uses it directly.
        /// </summary>
        public const string DefaultName = "Meldanix.Authentication";

        private const string accessTokenValidation = "accessTokenValidation";
        private const string adfs = "adfs";
        private const string legacySso = "legacySso";
        private const string logging = "logging";
        private const string idp = "idp";
        private const string onBaseEntrust = "onBaseEntrust";
        private const string trustedClients = "trustedClients";
        private const string file = "file";

        /// <summary>
        /// Static cache behind Current, shared by every caller in the app domain.
        /// </summary>
        private static AuthenticationConfigurationSection current;

        /// <summary>
        /// Gets the current authentication configuration section.
        /// </summary>
        /// <returns>Configuration object for the authentication config section</returns>
        public static AuthenticationConfigurationSection Current
        {
            get
            {
                // The loaded section is kept after the first non-null result. If the locator
                // returns null, the field stays null and the next call asks the locator again.
                return current ?? (current = ConfigLocator.GetAuthenticationConfigurationSection());
            }
        }

        /// <summary>
        /// Gets the valid trusted clients.
        /// </summary>
        /// <value>
        /// The trusted clients.
        /// </value>
        [ConfigurationProperty(trustedClients, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(CertificateReferenceElement), AddItemName = "add")]
        public TrustCertificateReferenceCollection TrustedClients
        {
            get
            {
                // Entries in trustedClients are written as "add" items and held as
                // CertificateReferenceElement objects.
                return (TrustCertificateReferenceCollection)this[trustedClients];
            }
        }

        [ConfigurationProperty(logging, IsRequired = false, DefaultValue = null)]
        public LoggingElement Logging
        {
            // The as-cast yields null instead of throwing when the stored value is not a
            // LoggingElement.
            get { return this[logging] as LoggingElement; }
            set { this[logging] = value; }
        }

        /// <summary>
        /// Gets the sso config.
        /// </summary>
        [ConfigurationProperty(legacySso, IsRequired = false, DefaultValue = null)]
        public SsoElement SsoConfig
        {
            get
            {
                return (SsoElement)this[legacySso];
            }
            set
            {
                this[legacySso] = value;
            }
        }

        /// <summary>
        /// Gets the ADFS configuration.
        /// </summary>
        [ConfigurationProperty(adfs, IsRequired = false, DefaultValue = null)]
        public AdfsElement AdfsConfig
        {
            get
            {
                AdfsElement adfsConfig = (AdfsElement)this[adfs];
                // When no adfs element is stored, a default AdfsElement is created and stored, so
                // its flags all read as false.
                if (adfsConfig == null)
                {
                    this[adfs] = new AdfsElement();
                    // Reads back through the indexer so the returned instance is the one the
                    // section now holds.
                    adfsConfig = (AdfsElement)this[adfs];
                }

                return adfsConfig;
            }
            set
            {
                this[adfs] = value;
            }
        }

        /// <summary>
        /// Gets the IdP configuration.
        /// </summary>
        [ConfigurationProperty(idp, IsRequired = false, DefaultValue = null)]
        public IdPElement IdPConfig
        {
            get
            {
                return (IdPElement)this[idp];
            }
            set
            {
                this[idp] = value;
            }
        }

        /// <summary>
        /// Gets the access token validation.
        /// </summary>
        /// <value>
        /// The access token validation.
        /// </value>
        [ConfigurationProperty(accessTokenValidation, IsRequired = false, DefaultValue = null)]
        public AccessTokenValidationElement AccessTokenValidation
        {
            get
            {
                return (AccessTokenValidationElement)this[accessTokenValidation];
            }
            set
            {
                this[accessTokenValidation] = value;
            }
        }

        /// <summary>
        /// Gets the Entrust configuration.
        /// </summary>
        [ConfigurationProperty(onBaseEntrust, IsRequired = false, DefaultValue = null)]
        public EntrustElement EntrustConfig
        {
            get
            {
                return (EntrustElement)this[onBaseEntrust];
            }
            set
            {
                this[onBaseEntrust] = value;
            }
        }

        [ConfigurationProperty(file, IsRequired = false, DefaultValue = "")]
        public string File
        {
            // Empty string when the file attribute is absent, as declared by its default.
            get { return (string)this[file]; }
        }
    }
}
