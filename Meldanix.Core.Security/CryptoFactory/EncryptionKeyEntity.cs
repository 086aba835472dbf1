/*
 * Creates and recovers a wrapped data key. InitializeKey draws 32 random key bytes and a 16-byte
 * IV, encrypts the key with AES-CBC under the active key of the requested type and context, and
 * records the ciphertext, IV, crypto type and the wrapping key's locator. GetRawKey reads those
 * fields back, finds the wrapping key through the stored locator and decrypts. Both paths share
 * CreateAes and AesAlgorithm.Transform, so they must keep the same mode and padding.
 */
using System;
using System.Security.Cryptography;
using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// A generated key (a cryptoencryptionkey row): random key bytes stored encrypted by the key
    /// that <see cref="KeyLocator"/> names.
    /// </summary>
    public class EncryptionKeyEntity : KeyEntity
    {
        private const int KeyLength = 32;

        public long KeyNum { get; set; }

        /// <summary>
        /// The key, encrypted, as Base64.
        /// </summary>
        public string EncryptKeyData { get; set; }

        public GeneratedKeyCryptoType CryptoType { get; set; }

        /// <summary>
        /// Locator of the key that encrypts this key.
        /// </summary>
        public string KeyLocator { get; set; }

        protected override void InitializeKey(ICryptoDataAccess cryptoDataAccess, DynamicKeyType encryptwithkeytype)
        {
            var keyManager = new CryptoKeyManager(CryptoEnvironment.GetEnvironment(cryptoDataAccess).KeyCache);
            // The wrapping key is chosen by type and context only here; later reads find it
            // through the locator saved at the end, so a newer active key does not change
            // unwrapping.
            KeyRec encryptingKey = keyManager.GetKey(cryptoDataAccess, encryptwithkeytype, KeyContext);

            byte[] key = new byte[KeyLength];
            byte[] iv = new byte[16];
            using (RandomNumberGenerator rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(key);
                rng.GetBytes(iv);
            }

            // AdaptKey is asked for KeyLength bytes, the key size this AES instance is built with.
            using (Aes aes = CreateAes(encryptingKey.AdaptKey(KeyLength), iv))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                EncryptKeyData = Convert.ToBase64String(AesAlgorithm.Transform(encryptor, key));
            }
            InitVectorData = Convert.ToBase64String(iv);
            CryptoType = GeneratedKeyCryptoType.AES256CBC;
            KeyLocator = encryptingKey.Locator;
        }

        public override byte[] GetRawKey(ICryptoDataAccess cryptoDataAccess)
        {
            // Only AES256CBC, the type InitializeKey writes, can be unwrapped; Undefined or any
            // other value throws before any key lookup.
            if (CryptoType != GeneratedKeyCryptoType.AES256CBC)
            {
                throw new CryptoException(string.Format("Key '{0}' is encrypted with the unsupported key crypto type {1}.", GUID, CryptoType), CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
            }

            var keyManager = new CryptoKeyManager(CryptoEnvironment.GetEnvironment(cryptoDataAccess).KeyCache);
            KeyRec encryptingKey = keyManager.GetKey(cryptoDataAccess, KeyLocator);

            using (Aes aes = CreateAes(encryptingKey.AdaptKey(KeyLength), Convert.FromBase64String(InitVectorData)))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return AesAlgorithm.Transform(decryptor, Convert.FromBase64String(EncryptKeyData));
            }
        }

        private static Aes CreateAes(byte[] key, byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }
    }
}
