using System.Text;
using System.Security.Cryptography;
using System.Security;
using Meldanix.Logging;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Registration;

namespace Meldanix.Core.OEM
{
    /// <summary>
    /// Class used to interact with the SDK's ITI.dat file.
    /// </summary>
    public static class ITIUtility
    {
        /// <summary>
        /// Decrypts the encrypted data passed in.
        /// </summary>
        /// <param name="inBuffer">The encrypted data to decrypt.</param>
        /// <param name="isAsciiEncoded">True if the encrypted data was encoded in Ascii, False otherwise.</param>
        /// <returns>Returns a string of the decrypted data.</returns>
        public static string DecryptITI(string inBuffer, bool isAsciiEncoded)
        {
            return OemRegistrar.GetOEMEncryptService().Decrypt(inBuffer, isAsciiEncoded);
        }
    }
}
