/*
 * Provides one shared AES (AesCng) cipher for strings and streams, with a fixed key and IV and
 * UTF-8 text encoding. String calls are serialised on a static lock around the provider, but the
 * stream wrappers take no lock. Encrypt returns null for null input, while Decrypt returns an
 * empty string for null or empty input, so a null value comes back as an empty string. A static
 * helper computes database column widths for encrypted text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Security.Cryptography;
using Meldanix.Types.Security.Cryptography.Legacy;

namespace Meldanix.Disconnected.Core
{
    internal sealed class EncryptionManager : IDisposable
    {
        private bool _isDisposed;

        private static readonly object _syncLock = new object();

        private static readonly byte[] encodedToken = new byte[]
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// This must stay declared after encodedToken: static initializers run in textual order,
        /// and building the instance reads the key from that table.
        /// </summary>
        private static readonly EncryptionManager _instance = new EncryptionManager();

        /// <summary>
        /// Builds a new key array on every read by shifting each table byte right by one bit.
        /// </summary>
        private static byte[] key
        {
            get
            {
                byte[] b = new byte[encodedToken.Length];
                for (int i = 0; i < encodedToken.Length; i++)
                {
                    b[i] = (byte)(encodedToken[i] >> 1);
                }
                
                return b;
            }
        }

        private static byte[] iv
        {
            get
            {
                // Eight characters in UTF-16 give 16 bytes, which is one AES block.
                return System.Text.Encoding.Unicode.GetBytes("onbase".PadRight(8, ' '));
            }
        }

        public static EncryptionManager Instance
        {
            get { return _instance; }
        }

        private readonly SymmetricCryptoProvider _crypto =
            new SymmetricCryptoProvider(
                Key.FromBytes(key),
                new global::Security.Cryptography.AesCng()
            ) { Encoding = System.Text.Encoding.UTF8 };

        private EncryptionManager()
        { }

        public string Encrypt(string value)
        {   
            if (value == null)
            {
                return null;
            }

            // The lock serialises all string calls on the one provider instance.
            lock (_syncLock)
            {
                return _crypto.Encrypt(value, iv);
            }
        }

        public Stream WrapStreamForEncryption(Stream stream)
        {
            // No lock is taken here; the returned stream does its work after this call ends.
            return _crypto.WrapStreamForEncryption(stream, iv);
        }

        public string Decrypt(string value)
        {
            // Null and empty input both decrypt to an empty string without calling the provider.
            if (String.IsNullOrEmpty(value))
            {
                return String.Empty;
            }

            lock (_syncLock)
            {
                return _crypto.Decrypt(value, iv);
            }
        }

        public Stream WrapStreamForDecryption(Stream stream)
        {
            return _crypto.WrapStreamForDecryption(stream, iv);
        }

        public void Dispose()
        {
            // The flag is checked again under the lock so that concurrent calls dispose the
            // provider only once.
            if (!_isDisposed)
            {
                lock (_syncLock)
                {
                    if (!_isDisposed)
                    {
                        _crypto.Dispose();
                        _isDisposed = true;
                    }
                }
            }
        }

        /// <summary>
        /// <para>
        /// 1          -> 24 (2 blocks)
        /// 10         -> 48 (3 blocks)
        /// 18         -> 72 (5 blocks)
        /// 50         -> 144 (9 blocks)
        /// 100        -> 288 (18 blocks)
        /// 1000       -> 2816 (176 blocks) ~ 3kb
        /// 2000       -> 5632 (352 blocks) ~ 5.5kb
        /// 10000      -> 27392 (1712 blocks) ~ 27kb
        /// 21844      -> 59872 (3742 blocks) ~ 58kb
        /// 21845      -> 59912 (3746 blocks) ~ 58kb
        /// 1073741824 -> 1610612768736 (100663298796 blocks) ~ 1572864kb
        /// </para>
        /// <para>Based on formula which comes from MSDN</para>
        /// <para>https://msdn.microsoft.com/en-us/library/system.security.cryptography.symmetricalgorithm.blocksize.aspx</para>
        /// <code>
        ///  CeilingInt((string.Len * Utf8Byte + ivLength) / blockLength) * blockLength * base64Inflation / base64Compression
        ///  CeilingInt((2 * 4 + 16) / 16) * 16 * 1.5 / 2 = 24
        /// </code>
        /// </summary>
        /// <param name="maximumUnencryptedStringLength"></param>
        /// <returns></returns>
        public static int ComputeEncryptedStorageLength(int maximumUnencryptedStringLength)
        {
            // Each character is counted as up to 4 UTF-8 bytes, plus 16; the total is rounded up
            // to whole 16-byte blocks and then scaled by 0.75. For 100: (400+16)/16 = 26 blocks,
            // and 416 × 1.5 / 2 = 312, the width of Envelope's Name column. For 75: 316/16 rounds
            // up to 20 blocks, and 320 × 0.75 = 240.
            return (int)Math.Ceiling(Math.Ceiling((maximumUnencryptedStringLength * 4.0 + 16.0) / (double)16) * 16 * (1.5) / (double)2);
        }
    }
}
