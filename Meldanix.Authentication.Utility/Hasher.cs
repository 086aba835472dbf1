namespace Meldanix.Authentication.Utility
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Utility class for hashing
    /// </summary>
    public static class Hasher
    {
        /// <summary>
        /// Computes the SHA512 hash of the Unicode bytes of the string. Returns the computed hash as a Base64 string.
        /// </summary>
        public static string ComputeSha512Hash(string strToHash)
        {
            // Encoding.Unicode is UTF-16LE, so the hash differs from one taken over UTF-8 bytes.
            // The 64-byte digest becomes 88 Base64 characters. A null string throws.
            using var sha512Cng = new SHA512Cng();
            byte[] bytesToHash = Encoding.Unicode.GetBytes(strToHash);
            return Convert.ToBase64String(sha512Cng.ComputeHash(bytesToHash));
        }

        /// <summary>
        /// Computes the SHA512 hash of the given bytes.
        /// </summary>
        public static byte[] ComputeSha512Hash(byte[] bytesToHash)
        {
            using var sha512Cng = new SHA512Cng();
            return sha512Cng.ComputeHash(bytesToHash);
        }
    }
}
