namespace Meldanix.Common.Core
{
    /// <summary>
    /// The stored algorithm indicators of one crypto context (see CryptoHelper); a member named
    /// after a cryptographic object type stands for that algorithm.
    /// </summary>
    public enum ShareBaseTokenEncryptionVersion
    {
        // Version 1 (deprecated) and version 2 of ShareBase token encryption, under the ids
        // ShareBaseCryptographyService reads (Meldanix.Core.Security.CryptoFactory.AlgorithmIDs).
        ShareBaseProfile_AuthToken_Version1Legacy_HardcodedAESKeyAndIV = 1,
        AES256WithDynamicKeyAndIVBinaryData = 2,
    }
}
