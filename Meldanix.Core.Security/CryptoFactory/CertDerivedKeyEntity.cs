using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// A key derived from a certificate (a cryptocertderivedkey row): the certificate is named by
    /// its thumbprint, the derivation by <see cref="DerivationType"/>.
    /// </summary>
    public class CertDerivedKeyEntity : KeyEntity
    {
        public long CertKeyNum { get; set; }
        public string CertificateThumbprint { get; set; }
        public DerivationType DerivationType { get; set; }
        public long KeyLength { get; set; }

        /// <summary>
        /// No certificate derivation is available in this library, so certificate-derived keys are
        /// refused; the key manager then turns dynamic key encryption off.
        /// </summary>
        protected override void InitializeKey(ICryptoDataAccess cryptoDataAccess, DynamicKeyType encryptwithkeytype)
        {
            throw Unsupported();
        }

        public override byte[] GetRawKey(ICryptoDataAccess cryptoDataAccess)
        {
            throw Unsupported();
        }

        private CryptoException Unsupported()
        {
            return new CryptoException(string.Format("Certificate-derived keys ({0}, certificate '{1}') are not supported.", DerivationType, CertificateThumbprint), CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
        }
    }
}
