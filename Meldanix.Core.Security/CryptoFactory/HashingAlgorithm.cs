using System;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// An unsalted hash of the UTF-8 bytes of a value, stored as Base64. A hash cannot be
    /// decrypted; values are compared by hashing the candidate (see Decryptor.IsEqual).
    /// </summary>
    internal class HashingAlgorithm : CryptographicAlgorithm
    {
        private readonly CryptoObjectType _type;
        private readonly string _hashName;

        public HashingAlgorithm(CryptoObjectType type, string hashName)
        {
            _type = type;
            _hashName = hashName;
        }

        public override CryptoObjectType CryptoObjectType
        {
            get { return _type; }
        }

        public override string Encrypt(string value, byte[] dynamicKey, byte[] entropy)
        {
            using (HashAlgorithm hash = HashAlgorithm.Create(_hashName))
            {
                return Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)));
            }
        }

        public override string Decrypt(string encryptedValue, byte[] dynamicKey, byte[] entropy)
        {
            throw new NotSupportedException("A hashed value (" + _type + ") cannot be decrypted.");
        }
    }
}
