namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// The algorithm indicator stored in an <see cref="AggregatingEncryptor"/> aggregation: the
    /// serialized values are binary data encrypted with the active dynamic DEK.
    /// </summary>
    public enum AggregatingEncryptorCryptoType : short
    {
        Undefined = 0,

        AES256WithDynamicKeyAndIVBinaryData = 1,
    }
}
