/*
 * Turns a set of Epic login parameters into an encrypted string for one data source.
 * BuildEncryptedParameterString reads that data source's Epic settings, checks the user and
 * password tokens through the Epic login, adds a UTC timestamp when none is present, and passes
 * the collection's string form to EncryptString. EncryptString gets its AES key from
 * CreateHashedKey and returns the Base64 IV followed by the Base64 ciphertext.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Authentication;
using Meldanix.Epic.Authentication.AuthenticationTime;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Epic.Authentication.Encryption
{
    /// <summary>
    /// The Epic specific encryption methods.
    /// </summary>
    public static class EpicEncryptionUtilities
    {
        /// <summary>
        /// Message of the ArgumentException thrown when the user and password tokens fail the login
        /// check. It is the same whichever of the two was wrong.
        /// </summary>
        internal const string _failedLoginMsg = "Invalid Epic username or password provided.";

        /// <summary>
        /// Builds an encrypted string to pass through to OnBase.
        /// </summary>
        /// <remarks>
        /// The parameters are as follows:
        /// EpicUserToken: A Base64 encoded string containing the Epic login name.
        /// EpicPasswordToken: A Base64 encoded string containing the Epic login password.
        /// EpicTimestamp: The Coordinated Universal Time of the request. This time is formatted as yyyyMMddHHmmss.
        /// 
        /// The above parameters are required for authentication. Additional parameters can be specified if necessary 
        /// based on the extension points that you may have implemented.
        /// </remarks>
        /// <param name="dataSource">The name of the OnBase data source.</param>
        /// <param name="parameters">The parameters to store in the encrypted string.</param>
        /// <returns>An encrypted string.</returns>
        public static string BuildEncryptedParameterString(string dataSource, NameValueCollection parameters)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, "dataSource");

            var settings = EpicSettings.GetSettings(dataSource);
            // The settings must hold a non-blank key and a positive key size before any login
            // check or encryption runs.
            Guard.StringIsNotNullOrWhitespace(settings.EpicEncryptionKey, "key");
            Guard.VerifyArgumentGreaterThanZero(settings.EpicEncryptionKeySize, "keySize");

            // Login is checked first, so failed credentials throw before a timestamp is added or
            // anything is encrypted.
            if (isValidEpicUserNameAndPassword(dataSource, parameters[EpicAuthenticationConstants.EpicUserToken], parameters[EpicAuthenticationConstants.EpicPasswordToken]))
            {
                // A timestamp already in the collection is kept as given; only a missing one is
                // filled in from the data source's UTC time.
                if (parameters[EpicAuthenticationConstants.EpicTimestamp] == null)
                {
                    var authTime = new AuthenticationTimeProvider();
                    var utcString = authTime.GetCurrentUTCTime(dataSource).ToString(EpicAuthenticationConstants.EpicTimestampFormat);
                    // This adds to the caller's own collection, so the caller still sees the
                    // timestamp after the call returns.
                    parameters.Add(EpicAuthenticationConstants.EpicTimestamp, utcString);
                }
                return EncryptString(parameters.ToString(), settings.EpicEncryptionKey, settings.EpicEncryptionKeySize);
            }
            else
            {
                throw new ArgumentException(_failedLoginMsg);
            }
        }

        private static bool isValidEpicUserNameAndPassword(string dataSource, string epicUsername, string epicPassword)
        {
            return EpicAuthenticationUtilities.AuthenticateLogin(dataSource, epicUsername, epicPassword);
        }

        /// <summary>
        /// The output is the Base64 IV followed directly by the Base64 ciphertext. The 16-byte AES
        /// IV always encodes to 24 characters, so a reader can split the output at that point.
        /// </summary>
        internal static string EncryptString(string plainText, string key, int keySize)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(plainText);
            using (AesCng aesCng = new AesCng())
            {
                // A new IV is generated on each call, so the same input gives different output
                // each time.
                aesCng.GenerateIV();
                aesCng.Mode = CipherMode.CBC;
                aesCng.Padding = PaddingMode.PKCS7;
                aesCng.KeySize = keySize;
                aesCng.Key = EpicEncryptionUtilities.CreateHashedKey(key, keySize);

                using (ICryptoTransform iCryptoTransform = aesCng.CreateEncryptor())
                {
                    using (MemoryStream memoryStream = new MemoryStream(buffer))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, iCryptoTransform, CryptoStreamMode.Read))
                        {
                            using (ToBase64Transform base64Transform = new ToBase64Transform())
                            {
                                // The plain bytes are pulled through the encryptor and then
                                // through the Base64 transform, so ReadToEnd returns the
                                // ciphertext as Base64 text in one pass.
                                using (CryptoStream cryptoStream2 = new CryptoStream(cryptoStream, base64Transform, CryptoStreamMode.Read))
                                {
                                    using (StreamReader streamReader = new StreamReader(cryptoStream2))
                                    {
                                        string encryptedText = streamReader.ReadToEnd();
                                        return Convert.ToBase64String(aesCng.IV) + encryptedText;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a key size of 256, the setting is treated as a Base64 key and used as is. Otherwise
        /// the key text is hashed with SHA-1, which gives 20 bytes. The hash is XORed into two
        /// 64-byte pads, filled with 0x36 and 0x5C, and each pad is hashed again. The two 20-byte
        /// results are joined into 40 bytes, and the first keySize / 8 of them are kept: 16 bytes
        /// for 128, 24 for 192.
        /// </summary>
        private static byte[] CreateHashedKey(string key, int keySize)
        {
            if (keySize == 256)
            {
                return Convert.FromBase64String(key);
            }

            using (var sha1 = new SHA1Cng())
            {
                var keyBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(key));
                const int blockSize = 64;
                byte[] foldIpad = new byte[blockSize];
                byte[] foldOpad = new byte[blockSize];
                // Only the first 20 bytes of each pad get the hash mixed in; the other 44 keep
                // their fill value.
                for (int i = 0; i < blockSize; i++)
                {
                    foldIpad[i] = 0x36;
                    foldOpad[i] = 0x5c;
                    if (i < keyBytes.Length)
                    {
                        foldIpad[i] ^= keyBytes[i];
                        foldOpad[i] ^= keyBytes[i];
                    }
                }
                byte[] innerHash = sha1.ComputeHash(foldIpad);
                byte[] outerHash = sha1.ComputeHash(foldOpad);
                return innerHash.Concat(outerHash).Take(keySize / 8).ToArray();
            }
        }
    }
}
