using System;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// <see cref="CryptoObjectType.UserAccount_UnicodePBKDF2v1_64"/>: a user account's password,
    /// hashed with PBKDF2 (HMAC-SHA1, 10000 iterations) over its UTF-16 bytes, salted with the
    /// 8-byte numeric entropy that is stored as the account's unique ID; the 20-byte result is
    /// stored as Base64. The value is case-sensitive.
    /// </summary>
    internal class Pbkdf2Algorithm : CryptographicAlgorithm
    {
        private const int Iterations = 10000;

        public override CryptoObjectType CryptoObjectType
        {
            get { return CryptoObjectType.UserAccount_UnicodePBKDF2v1_64; }
        }

        public override long RequiredEntropyLength
        {
            get { return 8; }
        }

        public override string Encrypt(string value, byte[] dynamicKey, byte[] entropy)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.Unicode.GetBytes(value ?? string.Empty), entropy, Iterations))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(20));
            }
        }

        public override string Decrypt(string encryptedValue, byte[] dynamicKey, byte[] entropy)
        {
            throw new NotSupportedException("A hashed value (" + CryptoObjectType + ") cannot be decrypted.");
        }
    }
}
