/*
 * Copies a string character by character into a SecureString and seals it read-only. Null input
 * gives null, not an empty SecureString.
 */
namespace Meldanix.Authentication.Utility
{
    using System.Security;

    public static class DataSecurity
    {
        public static SecureString ToSecureString(string unsecureString)
        {
            if (unsecureString == null)
            {
                return null;
            }

            var secure = new SecureString();
            foreach (char character in unsecureString)
            {
                secure.AppendChar(character);
            }

            // After this, any further AppendChar on the result throws.
            secure.MakeReadOnly();
            return secure;
        }
    }
}
