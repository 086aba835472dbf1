namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Meldanix.PlatterManagement.DataAccess.Interfaces;
    using Meldanix.PlatterManagement.Dependencies;

    /// <summary>
    /// Gets the configured information from the platter management module to generate an ObjectStore encryption object
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    internal class S3KmsEncryptionKey
    {
        /// <summary>
        /// The KEK is Base64-decoded once per instance; invalid Base64 throws here.
        /// </summary>
        internal S3KmsEncryptionKey(IPMSessionContext context)
        {
            // Load the KEK for this installation
            KEK = Convert.FromBase64String(context.Factory.GetSystemProperties().KeywordEncryptionKey);
            DGDA = context.Factory.GetDiskgroupDataAccess();
        }

        private byte[] KEK { get; set; }
        private IDiskgroupDataAccess DGDA { get; set; }

        internal string GetS3kmsKeyID(long diskGroupNum, long bucketNum)
        {
            long dbEncryptionMethod;
            long encryptionVersion;

            // The method and version returned are not used; the decryption below is fixed.
            var encryptedDEK = DGDA.GetEncryptedDEK(EncryptDataType.S3, diskGroupNum, bucketNum, out dbEncryptionMethod, out encryptionVersion);

            // Null means no key ID is set up for this disk group and bucket.
            if (StringUtils.IsNullOrEmpty(encryptedDEK))
            {
                return null;
            }

            var encryptedDEKBytes = Convert.FromBase64String(encryptedDEK);
            var decryptedDEKBytes = new byte[encryptedDEKBytes.Length];
            using (var aesAlg = new AesCng()) //Match encryption algorithm with SPM
            {
                // ECB with no padding needs the encrypted length to be a multiple of 16 bytes, or
                // decryption throws.
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.KeySize = 128;
                aesAlg.Padding = PaddingMode.None;
                // KEK must be 16 bytes to match the 128-bit key size.
                aesAlg.Key = KEK;
                aesAlg.IV = new byte[16]; //IV should be a 0-filled array of length equal to block length.
                using (var decryptor = aesAlg.CreateDecryptor())
                {
                    using (var msDecrypt = new MemoryStream(decryptedDEKBytes))
                    {
                        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                        {
                            //Write decrypted bytes to memstream.
                            csDecrypt.Write(encryptedDEKBytes, 0, encryptedDEKBytes.Length);
                        }
                    }
                }
            }

            //Trim the trailing \0, which were padding characters used for encryption.
            return Encoding.UTF8.GetString(decryptedDEKBytes).TrimEnd('\0');
        }
    }
}
