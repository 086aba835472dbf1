using System;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Core
{
    /// <summary>
    /// Encrypts and decrypts sensitive configuration values (such as the password of an external
    /// database configuration) that are kept as text in a single column with no algorithm or
    /// entropy column beside them. The values are protected with the machine's data protection
    /// scope and stored as Base64 text.
    /// </summary>
    public static class SensitiveConfigurationHelper
    {
        /// <summary>
        /// An encrypted configuration value and the ID of the configuration it belongs to.
        /// </summary>
        public class EncryptedConfiguration
        {
            /// <summary>
            /// The ID of the configuration the value belongs to; 0 when only the encrypted text is kept.
            /// </summary>
            public long EncryptedConfigurationId { get; set; }

            /// <summary>
            /// The encrypted value as Base64 text.
            /// </summary>
            public string EncryptedValue { get; set; }
        }

        /// <summary>
        /// Encrypts a plain configuration value.
        /// </summary>
        public static EncryptedConfiguration EncryptConfiguration(string value)
        {
            byte[] plain = Encoding.UTF8.GetBytes(value ?? string.Empty);
            byte[] encrypted = ProtectedData.Protect(plain, null, DataProtectionScope.LocalMachine);
            return new EncryptedConfiguration { EncryptedValue = Convert.ToBase64String(encrypted) };
        }

        /// <summary>
        /// Returns the plain value of an encrypted configuration value.
        /// </summary>
        public static string DecryptConfiguration(EncryptedConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            if (string.IsNullOrEmpty(configuration.EncryptedValue))
            {
                return string.Empty;
            }
            byte[] encrypted = Convert.FromBase64String(configuration.EncryptedValue);
            byte[] plain = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
