namespace Meldanix.Common.Core
{
    public enum PasswordEncryptionAlgorithm
    {

        OriginalPasswordAlgorithm,
        MD5_SHA1_DEZIP_Bit128,
        Legacy,
        None,
        // The user account's case-sensitive hash (the crypto factory's algorithm of the same name).
        UserAccount_UnicodePBKDF2v1_64,
    }
}
