namespace Meldanix.Common.Core
{
    /// <summary>
    /// The stored algorithm indicators of one crypto context (see CryptoHelper); a member named
    /// after a cryptographic object type stands for that algorithm.
    /// </summary>
    public enum WVWSDLODBCPasswordEncryptionType
    {
    }
}
