using SC = Security.Cryptography;

namespace Meldanix.PlatterManagement
{
    public enum EncryptionType : long
    {
        eERROR = -1L,
        eEncTypeOriginalAES128 = 0L,
        eEncTypeAES128Keywordv2 = 1L,
        /// <summary>
        /// We use AES256 for keyword and temp cache. However in conversion, OTM expects this to be 128. Line 127 in OTM.h
        /// </summary>
        eEncTypeAES256Keyword = 2L,
        /// <summary>
        /// This keeps the BAD256 type, which matches DiskGroupFlags.EncryptedDiskgroupBAD256Flag,
        /// so existing data still decodes.
        /// </summary>
        eEncTypeAESBAD256DG = 3L,
        eEncTypeAES128Unicode = 4L,
        eEncTypeAES256Unicode = 5L,
        eEncTypeAES256DG = 6L,
        eEncTypeAES256TempCache = 7L,
        eEncTypeAES256CFB = 8L,
        eEncTypeS3KMS = 9L,
        EnterpriseServer = 10L,
        TransitVault = 11L,
        AzureKeyVault = 12L,
        AwsKms = 13L,
        AwsS3Kms = 14L,
    };

    /// <summary>
    /// Any context used in the encryption process must be listed here.
    /// </summary>
    public enum CryptoContextPM
    {
        /// <summary>
        /// Each encryption context needs an entry here.
        /// </summary>
        s3provider_accesskey,
        s3provider_secretkey
    }
}
