using System;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// Hashing helpers shared by the UPOP actions and the automation file.
    /// </summary>
    public static class UpopUtils
    {
        /// <summary>
        /// A string hash that is the same in every process, unlike String.GetHashCode, so a
        /// signature made on one machine checks on another.
        /// </summary>
        public static int GetNonRandomizedHashCode(string value)
        {
            if (value == null)
                return 0;
            unchecked
            {
                int hash1 = 5381;
                int hash2 = hash1;
                for (int i = 0; i < value.Length; i += 2)
                {
                    hash1 = ((hash1 << 5) + hash1) ^ value[i];
                    if (i + 1 < value.Length)
                        hash2 = ((hash2 << 5) + hash2) ^ value[i + 1];
                }
                return hash1 + (hash2 * 1566083941);
            }
        }

        /// <summary>
        /// The hex SHA-256 digest of the given text.
        /// </summary>
        public static string ComputeSignature(string text)
        {
            using (var sha = SHA256.Create())
            {
                byte[] digest = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                return BitConverter.ToString(digest).Replace("-", string.Empty);
            }
        }
    }
}
