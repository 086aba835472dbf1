namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// How a generated key is encrypted in cryptoencryptionkey.encryptkeydata by the key its key
    /// locator names (cryptoencryptionkey.cryptotype).
    /// </summary>
    public enum GeneratedKeyCryptoType : long
    {
        Undefined = 0L,

        /// <summary>
        /// AES-256-CBC, PKCS7 padding, with initvectordata (Base64) as the initialization vector.
        /// </summary>
        AES256CBC = 1L,
    }
}
