using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Source of the dynamic keys of one key type: generated keys (cryptoencryptionkey) or keys
    /// derived from a certificate (cryptocertderivedkey). A generated key is encrypted by the
    /// active key of the next key type of the chain DEK, KEK, Master.
    /// </summary>
    public class KeyProvider
    {
        /// <summary>
        /// Keys are read without isolation.
        /// </summary>
        internal const long IsolationID = 0L;

        private KeyProvider(KeyProviderType providerType)
        {
            ProviderType = providerType;
        }

        public static KeyProvider Create(KeyProviderType providerType)
        {
            switch (providerType)
            {
                case KeyProviderType.GeneratedKEK:
                case KeyProviderType.GeneratedDEK:
                case KeyProviderType.CertDerivedMaster:
                case KeyProviderType.CertDerivedKEK:
                case KeyProviderType.CertDerivedDEK:
                    return new KeyProvider(providerType);
                default:
                    throw new CryptoException(string.Format("The key provider type {0} is not supported.", providerType), CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
            }
        }

        public KeyProviderType ProviderType { get; }

        public DynamicKeyType KeyType { get; private set; }

        public long ExpiryDays { get; private set; }

        private bool IsCertificateDerived
        {
            get
            {
                return ProviderType == KeyProviderType.CertDerivedMaster
                    || ProviderType == KeyProviderType.CertDerivedKEK
                    || ProviderType == KeyProviderType.CertDerivedDEK;
            }
        }

        /// <summary>
        /// The key type whose key encrypts this provider's keys; 0 (None) ends the chain, as
        /// for certificate-derived keys and the master key.
        /// </summary>
        public DynamicKeyType EncryptWithKeyType
        {
            get
            {
                if (IsCertificateDerived)
                {
                    return DynamicKeyType.None;
                }
                switch (KeyType)
                {
                    case DynamicKeyType.DEK:
                        return DynamicKeyType.KEK;
                    case DynamicKeyType.KEK:
                        return DynamicKeyType.Master;
                    default:
                        return DynamicKeyType.None;
                }
            }
        }

        public void Initialize(KeyProviderConfig config)
        {
            KeyType = config.KeyType;
            ExpiryDays = config.ExpiryDays;
        }

        internal KeyRec GetActiveKey(ICryptoDataAccess cryptoDataAccess, DynamicKeyContext keycontext)
        {
            KeyEntity entity = IsCertificateDerived
                ? (KeyEntity)cryptoDataAccess.GetActiveCertDerivedKey(ProviderType, KeyType, keycontext, IsolationID)
                : cryptoDataAccess.GetActiveGeneratedKey(ProviderType, KeyType, keycontext, IsolationID);
            if (entity == null)
            {
                throw new CryptoException(string.Format("There is no active key of type {0} for provider {1}.", KeyType, ProviderType), CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
            }
            return ToKeyRec(cryptoDataAccess, entity);
        }

        internal KeyRec GetSpecificKey(ICryptoDataAccess cryptoDataAccess, string keyguid)
        {
            KeyEntity entity = IsCertificateDerived
                ? (KeyEntity)cryptoDataAccess.GetSpecificCertDerivedKey(ProviderType, KeyType, keyguid, IsolationID)
                : cryptoDataAccess.GetSpecificGeneratedKey(ProviderType, KeyType, keyguid, IsolationID);
            if (entity == null)
            {
                throw new CryptoException(string.Format("There is no key '{0}' of type {1} for provider {2}.", keyguid, KeyType, ProviderType), CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
            }
            return ToKeyRec(cryptoDataAccess, entity);
        }

        /// <summary>
        /// Fills keyobj as a new active key of this provider, encrypted by the active key of
        /// <see cref="EncryptWithKeyType"/>.
        /// </summary>
        public void InitializeNewKey(ICryptoDataAccess cryptoDataAccess, DynamicKeyContext keycontext, System.DateTime currentTime, KeyEntity keyobj)
        {
            keyobj.Initialize(cryptoDataAccess, ProviderType, KeyType, keycontext, EncryptWithKeyType, currentTime, ExpiryDays);
        }

        private KeyRec ToKeyRec(ICryptoDataAccess cryptoDataAccess, KeyEntity entity)
        {
            return new KeyRec(entity.GetRawKey(cryptoDataAccess), ProviderType, entity.GUID);
        }
    }
}
