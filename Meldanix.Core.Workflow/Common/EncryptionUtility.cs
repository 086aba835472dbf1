using System;
using System.Text;

namespace Meldanix.Core.Workflow.Common
{
    /// <summary>
    /// Decodes the passwords that task configurations store Base64-encoded.
    /// </summary>
    public static class EncryptionUtility
    {
        /// <summary>Decodes a Base64-encoded (UTF-8) text; null or empty gives an empty text.</summary>
        public static string FromBase64String(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return String.Empty;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
