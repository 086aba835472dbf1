/*
 * Implements AES-CBC value encryption for the crypto factory. Encrypt turns the value into bytes,
 * runs them through an encryptor built by Create and returns Base64, and Decrypt reverses each
 * step. The binaryData flag fixes per instance whether values are UTF-8 text or Base64 binary.
 * Transform is also used by the generated-key code.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// AES-256 in CBC mode with PKCS7 padding, keyed by a dynamic key, with the 16-byte entropy as
    /// initialization vector; the encrypted value is stored as Base64. Text values are encrypted
    /// as UTF-8; binary values are given and returned as Base64.
    /// </summary>
    internal class AesAlgorithm : CryptographicAlgorithm
    {
        private readonly CryptoObjectType _type;
        private readonly bool _binaryData;

        public AesAlgorithm(CryptoObjectType type, bool binaryData)
        {
            _type = type;
            _binaryData = binaryData;
        }

        public override CryptoObjectType CryptoObjectType
        {
            get { return _type; }
        }

        public override int DynamicKeyLength
        {
            // 32 bytes is a 256-bit AES key; because it is non-zero, RequiresDynamicKey is true
            // and the algorithm is offered only when dynamic key encryption is enabled.
            get { return 32; }
        }

        public override long RequiredEntropyLength
        {
            get { return 16; }
        }

        public override string Encrypt(string value, byte[] dynamicKey, byte[] entropy)
        {
            // A null text value encrypts as an empty string; in binary mode the value must be
            // valid Base64 or FromBase64String throws.
            byte[] plain = _binaryData ? Convert.FromBase64String(value) : Encoding.UTF8.GetBytes(value ?? string.Empty);
            using (Aes aes = Create(dynamicKey, entropy))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                return Convert.ToBase64String(Transform(encryptor, plain));
            }
        }

        public override string Decrypt(string encryptedValue, byte[] dynamicKey, byte[] entropy)
        {
            byte[] cipher = Convert.FromBase64String(encryptedValue);
            using (Aes aes = Create(dynamicKey, entropy))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plain = Transform(decryptor, cipher);
                // Mirrors the input choice in Encrypt, so a binary round trip returns the same
                // Base64 text.
                return _binaryData ? Convert.ToBase64String(plain) : Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes Create(byte[] key, byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }

        internal static byte[] Transform(ICryptoTransform transform, byte[] data)
        {
            using (var output = new MemoryStream())
            {
                // Disposing the CryptoStream flushes the final padded block into output, so
                // ToArray must run after this block ends; for example 5 plain bytes come out as
                // one 16-byte block.
                using (var stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    stream.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
