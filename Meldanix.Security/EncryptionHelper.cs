using System;

namespace Meldanix.Security
{
    /// <summary>
    /// Reads the secrets the system tables store encrypted (such as the forms' captcha secret).
    /// They are encrypted with the product's built-in key, which is not part of this build.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string Decrypt(string encrypted)
        {
            throw new NotSupportedException("The built-in key for secrets stored encrypted in the system tables is not part of this build.");
        }
    }
}
