/*
 * Adds certificate settings to the authentication provider element: an optional
 * certificateValidation child and a test user name. Validator is built from the validation child's
 * modes and store location, and only when that child is written in configuration.
 */
using System.Configuration;
using System.IdentityModel.Selectors;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Utility;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Certificate authentication provider element - IAuthenticationProvider
    /// </summary>
    public abstract class CertificateAuthenticationProviderElementBase : AuthenticationProviderElementBase, ICertificateAuthenticationProviderConfiguration
    {
        private const string certificateValidation = "certificateValidation";
        private const string testUserName = "testUserName";

        private X509CertificateValidator validator;
        public X509CertificateValidator Validator
        {
            get
            {
                // if cert validation has not been defined in configuration then do not return back a validator
                if (!this.CertificateValidation.ElementInformation.IsPresent)
                {
                    // The indexer still yields an element object when nothing is configured, so
                    // IsPresent is what tells the two cases apart.
                    return null;
                }

                // Created on the first call and reused afterwards.
                return this.validator ?? (this.validator = X509CertificateUtility.CreateCertificateValidator(this.CertificateValidation.ValidationMode, this.CertificateValidation.RevocationMode, this.CertificateValidation.StoreLocation));
            }
        }

        [ConfigurationProperty(testUserName, IsRequired = false, DefaultValue = "")]
        public string TestUserName
        {
            // Empty string when the testUserName attribute is absent.
            get { return (string)this[testUserName]; }
        }

        [ConfigurationProperty(certificateValidation, IsRequired = false)]
        public CertificateValidationElement CertificateValidation
        {
            get { return (CertificateValidationElement)this[certificateValidation]; }
        }
    }
}
