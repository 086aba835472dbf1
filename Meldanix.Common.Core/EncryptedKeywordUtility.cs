using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Meldanix.Core.Data;
using Meldanix.Keywords;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Encrypts and decrypts the values of encrypted keyword types. Each encrypted keyword type has
    /// its own data encryption key (stored encrypted with the system keyword encryption key) and
    /// initialization vector; values are AES-CBC encrypted with them and stored as Base64 text.
    /// The same plain value always gives the same stored value, so encrypted values can be
    /// compared in queries.
    /// </summary>
    public static class EncryptedKeywordUtility
    {
        private sealed class KeyMaterial
        {
            internal KeywordEncryptionType EncryptionType;
            internal byte[] Key;
            internal byte[] IV;
        }

        /// <summary>
        /// Key material per data source and keyword type, read once from the data source.
        /// </summary>
        private static readonly ConcurrentDictionary<string, KeyMaterial> _keys = new ConcurrentDictionary<string, KeyMaterial>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the stored (encrypted, Base64) form of a value of an encrypted keyword type. A null
        /// value, or a keyword type that is not encrypted, gives the value back as is.
        /// </summary>
        public static string Encrypt(string value, IKeywordType keywordType)
        {
            if (value == null || keywordType == null || !keywordType.IsEncrypted)
            {
                return value;
            }

            KeyMaterial keys = GetKeyMaterial(keywordType);
            if (keys == null)
            {
                return value;
            }

            byte[] plain = GetTextEncoding(keys.EncryptionType).GetBytes(value);
            using (Aes aes = CreateAes(keys))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                return Convert.ToBase64String(Transform(encryptor, plain));
            }
        }

        /// <summary>
        /// Returns the plain value of a stored keyword value when its keyword type is encrypted;
        /// null, DBNull, empty values and values of keyword types that are not encrypted are
        /// returned as given.
        /// </summary>
        public static object DecryptIfNecessary(object value, IKeywordType keywordType)
        {
            if (value == null || value is DBNull || keywordType == null || !keywordType.IsEncrypted)
            {
                return value;
            }

            string stored = Convert.ToString(value).TrimEnd();
            if (stored.Length == 0)
            {
                return value;
            }

            KeyMaterial keys = GetKeyMaterial(keywordType);
            if (keys == null)
            {
                return value;
            }

            byte[] cipher = Convert.FromBase64String(stored);
            using (Aes aes = CreateAes(keys))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return GetTextEncoding(keys.EncryptionType).GetString(Transform(decryptor, cipher));
            }
        }

        /// <summary>
        /// Decrypts a data encryption key with a key encryption key (the system keyword encryption
        /// key): AES in ECB mode without padding, so the result has the length of the data.
        /// </summary>
        public static byte[] DecryptBytes(byte[] key, byte[] data)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                aes.IV = new byte[aes.BlockSize / 8];
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Transform(decryptor, data);
                }
            }
        }

        /// <summary>
        /// Null when the data source has no usable key for the keyword type (the data access logs
        /// that case and reports the type as not encrypted).
        /// </summary>
        private static KeyMaterial GetKeyMaterial(IKeywordType keywordType)
        {
            string cacheKey = keywordType.DataSourceName + "|" + keywordType.ID;
            KeyMaterial keys;
            if (_keys.TryGetValue(cacheKey, out keys))
            {
                return keys;
            }

            var dataAccess = new KeywordTypeDataAccess(keywordType.DataSourceName);
            KeywordEncryptionType encryptionType = dataAccess.GetKeywordTypeEncryptionType(keywordType);
            switch (encryptionType)
            {
                case KeywordEncryptionType.AES128CBC:
                case KeywordEncryptionType.AES256CBC:
                case KeywordEncryptionType.AES128CBCUTF16:
                case KeywordEncryptionType.AES256CBCUTF16:
                    break;
                case KeywordEncryptionType.Legacy:
                case KeywordEncryptionType.Illegal:
                    throw new NotSupportedException("Keyword Type #(" + keywordType.ID + ") uses the unsupported keyword encryption type " + encryptionType + ".");
                default:
                    return null;
            }

            byte[] key = dataAccess.GetKeywordTypeDataEncryptionKey(keywordType);
            byte[] iv = dataAccess.GetKeywordTypeInitializationVector(keywordType);
            if (key == null || iv == null)
            {
                throw new CryptographicException("The encryption key of Keyword Type #(" + keywordType.ID + ") could not be loaded.");
            }

            keys = new KeyMaterial { EncryptionType = encryptionType, Key = key, IV = iv };
            return _keys.GetOrAdd(cacheKey, keys);
        }

        /// <summary>
        /// The key size (128 or 256 bits, as the encryption type names it) is that of the stored key.
        /// </summary>
        private static Aes CreateAes(KeyMaterial keys)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = keys.Key;
            aes.IV = keys.IV;
            return aes;
        }

        /// <summary>
        /// The UTF16 encryption types encrypt the UTF-16 bytes of a value, the others its UTF-8 bytes.
        /// </summary>
        private static Encoding GetTextEncoding(KeywordEncryptionType encryptionType)
        {
            return encryptionType == KeywordEncryptionType.AES128CBCUTF16 || encryptionType == KeywordEncryptionType.AES256CBCUTF16
                ? Encoding.Unicode
                : Encoding.UTF8;
        }

        private static byte[] Transform(ICryptoTransform transform, byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    stream.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
