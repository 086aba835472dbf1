using System;
using Meldanix.Core.Data;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// A stored dynamic key: the fields its generated and certificate-derived forms share.
    /// </summary>
    public abstract class KeyEntity : IEncryptionKey
    {
        public KeyProviderType KeyProviderType { get; set; }
        public DynamicKeyType KeyType { get; set; }
        public DynamicKeyContext KeyContext { get; set; }
        public KeyStatus Status { get; set; }
        public string InitVectorData { get; set; }
        public string GUID { get; set; }
        public long IsolationID { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime EscrowDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public long Flags { get; set; }

        /// <summary>
        /// Sets up a new active key: a new GUID, created at currentTime and expiring expirydays
        /// later; the key material itself is made by <see cref="InitializeKey"/>.
        /// </summary>
        public void Initialize(ICryptoDataAccess cryptoDataAccess, KeyProviderType providertype, DynamicKeyType keytype, DynamicKeyContext keycontext,
            DynamicKeyType encryptwithkeytype, DateTime currentTime, long expirydays)
        {
            KeyProviderType = providertype;
            KeyType = keytype;
            KeyContext = keycontext;
            Status = KeyStatus.Active;
            GUID = Guid.NewGuid().ToString();
            CreationDate = currentTime;
            ExpiryDate = currentTime.AddDays(expirydays);
            InitializeKey(cryptoDataAccess, encryptwithkeytype);
        }

        /// <summary>
        /// Makes the key material of a new key, protected by the active key of encryptwithkeytype.
        /// </summary>
        protected abstract void InitializeKey(ICryptoDataAccess cryptoDataAccess, DynamicKeyType encryptwithkeytype);

        /// <summary>
        /// The plain key bytes.
        /// </summary>
        public abstract byte[] GetRawKey(ICryptoDataAccess cryptoDataAccess);
    }
}
