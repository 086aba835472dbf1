/*
 * Extends the certificate reference collection with a trustMode attribute, exposed through
 * ITrustCertificateReferenceCollection. The attribute is optional and defaults to TrustMode.On.
 */
using System.ComponentModel;
using System.Configuration;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.Authentication.Configuration
{
    public class TrustCertificateReferenceCollection : CertificateReferenceCollection, ITrustCertificateReferenceCollection
    {
        private const string trustMode = "trustMode";
        [ConfigurationProperty(trustMode, DefaultValue = TrustMode.On)]
        public TrustMode TrustMode
        {
            get
            {
                return (TrustMode)this[TrustCertificateReferenceCollection.trustMode];
            }
            set
            {
                this[TrustCertificateReferenceCollection.trustMode] = value;
            }
        }
    }
}
