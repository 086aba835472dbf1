namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// One cryptographic object type: how a value is encrypted (or hashed) and decrypted with an
    /// optional dynamic key and entropy.
    /// </summary>
    internal abstract class CryptographicAlgorithm
    {
        public abstract CryptoObjectType CryptoObjectType { get; }

        /// <summary>
        /// True when the algorithm needs a dynamic key from the key manager.
        /// </summary>
        public bool RequiresDynamicKey
        {
            get { return DynamicKeyLength > 0; }
        }

        /// <summary>
        /// Length in bytes of the dynamic key; 0 when no dynamic key is used.
        /// </summary>
        public virtual int DynamicKeyLength
        {
            get { return 0; }
        }

        /// <summary>
        /// Length in bytes of the entropy (salt or initialization vector); 0 when none is used.
        /// </summary>
        public virtual long RequiredEntropyLength
        {
            get { return 0; }
        }

        public abstract string Encrypt(string value, byte[] dynamicKey, byte[] entropy);

        public abstract string Decrypt(string encryptedValue, byte[] dynamicKey, byte[] entropy);
    }
}
