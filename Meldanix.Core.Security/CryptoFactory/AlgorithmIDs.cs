namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// The algorithm ids a ShareBase auth token is stored with: version 1, the deprecated
    /// fixed-key encryption, and version 2, AES-256 with a dynamic key. ShareBaseTokenEncryptionVersion
    /// gives the same numbers to the algorithms they stand for.
    /// </summary>
    public enum AlgorithmIDs : long
    {
        CSPSimpleCryptAlgorithm = 1,
        AES256 = 2
    }
}
