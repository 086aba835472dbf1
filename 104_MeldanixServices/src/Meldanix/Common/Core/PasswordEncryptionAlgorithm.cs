namespace Meldanix.Common.Core
{
    public enum PasswordEncryptionAlgorithm
    {

        OriginalPasswordAlgorithm,
        MD5_SHA1_DEZIP_Bit128,
        Legacy,
        None,
    }
}
