using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Digests of strings, byte arrays and streams. Strings are hashed as their UTF-8 bytes; a null
    /// input gives a null digest.
    /// </summary>
    public static class HashingUtility
    {
        public static byte[] HashToSHA512(string text)
        {
            return text == null ? null : HashToSHA512(Encoding.UTF8.GetBytes(text));
        }

        public static byte[] HashToSHA512(byte[] data)
        {
            return Hash(SHA512.Create(), data);
        }

        public static byte[] HashToSHA256(byte[] data)
        {
            return Hash(SHA256.Create(), data);
        }

        public static byte[] HashToSHA256(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            using (HashAlgorithm algorithm = SHA256.Create())
            {
                return algorithm.ComputeHash(stream);
            }
        }

        public static byte[] HashToSHA1(byte[] data)
        {
            return Hash(SHA1.Create(), data);
        }

        public static byte[] HashToMD5(byte[] data)
        {
            return Hash(MD5.Create(), data);
        }

        /// <summary>
        /// 128 random bits from the cryptographic random number generator.
        /// </summary>
        public static byte[] Generate128BitEntropy()
        {
            var entropy = new byte[16];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(entropy);
            }
            return entropy;
        }

        // The licence tables are checked against digests made by the product's own algorithm,
        // which is not known here: these never produce a digest that could pass. The product sold
        // table's digest is salted with fresh random bits on each call, so no stored hash matches
        // it and the licence check refuses with its own message.

        public static string HashProductSoldTable(string productSoldTable)
        {
            byte[] salted = Generate128BitEntropy().Concat(Encoding.UTF8.GetBytes(productSoldTable ?? string.Empty)).ToArray();
            return Convert.ToBase64String(HashToSHA256(salted));
        }

        public static string HashRegisterdWorkstationProduct(string registeredWorkstationProduct)
        {
            throw new NotSupportedException("The registered workstation product digest is not available.");
        }

        /// <summary>
        /// The legacy, case-insensitive password digest: the SHA-1 of the upper-cased text's UTF-8
        /// bytes, as 40 hexadecimal digits.
        /// </summary>
        public static string HashStringWithLegacyAlgorithm(string value)
        {
            byte[] digest = HashToSHA1(Encoding.UTF8.GetBytes((value ?? string.Empty).ToUpperInvariant()));
            var hex = new StringBuilder(digest.Length * 2);
            foreach (byte b in digest)
            {
                hex.Append(b.ToString("X2"));
            }
            return hex.ToString();
        }

        /// <summary>
        /// A password digest for storage. The legacy algorithms give the legacy digest; the
        /// case-sensitive ones give the Base64 SHA-1 (28 characters) of the unique ID and the
        /// password's UTF-8 bytes, so equal passwords stored under different IDs differ.
        /// </summary>
        public static string HashPassword(string password, PasswordEncryptionAlgorithm algorithm, long uniqueID)
        {
            if (algorithm == PasswordEncryptionAlgorithm.Legacy || algorithm == PasswordEncryptionAlgorithm.OriginalPasswordAlgorithm)
            {
                return HashStringWithLegacyAlgorithm(password);
            }
            byte[] salted = Encoding.UTF8.GetBytes(uniqueID.ToString(System.Globalization.CultureInfo.InvariantCulture) + (password ?? string.Empty));
            return Convert.ToBase64String(HashToSHA1(salted));
        }

        /// <summary>
        /// A new positive unique ID to hash a case-sensitive password with, from the cryptographic
        /// random number generator.
        /// </summary>
        public static long GenerateUniqueIDForCaseSensitiveAlgorithm()
        {
            var bytes = new byte[8];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            long id = BitConverter.ToInt64(bytes, 0) & long.MaxValue;
            return id == 0 ? 1 : id;
        }

        private static byte[] Hash(HashAlgorithm algorithm, byte[] data)
        {
            using (algorithm)
            {
                return data == null ? null : algorithm.ComputeHash(data);
            }
        }

        /// <summary>
        /// A password hashed for storage: the entropy it was hashed with, the algorithm, and the
        /// hash (what the administration service hands back after validating a new password).
        /// </summary>
        public class HashPasswordResults
        {
            public long UniqueID { get; set; }
            public PasswordEncryptionAlgorithm EncryptionAlgorithm { get; set; }
            public string HashedPassword { get; set; }
        }
    }
}
