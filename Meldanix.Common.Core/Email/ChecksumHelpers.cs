using System;
using System.IO;
using System.Security.Cryptography;
using FenteLor;

namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// Checksums of XML user settings files: the stored checksum (xmlusercfgchecksum) is compared
    /// with the one the client sends to decide whether the file must be sent again.
    /// </summary>
    public static class ChecksumHelpers
    {
        /// <summary>
        /// The checksum of a stream's content from its current position to its end: the MD5 hash
        /// as hexadecimal text.
        /// </summary>
        public static string GetChecksum(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Compares the client's checksum with the stored row's: no row means no file; equal
        /// checksums (ignoring case) mean the client's copy is current; otherwise the file is sent.
        /// </summary>
        public static XMLUserConfigUpdate GetChecksumStatus(string clientChecksum, xmluserconfig storedConfig)
        {
            if (storedConfig == null)
            {
                return XMLUserConfigUpdate.NoFile;
            }

            if (string.Equals(clientChecksum, storedConfig.xmlusercfgchecksum, StringComparison.OrdinalIgnoreCase))
            {
                return XMLUserConfigUpdate.Current;
            }

            return XMLUserConfigUpdate.ReturnFile;
        }
    }
}
