namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the encryption methods used for <see
    /// cref="Meldanix.WorkView.AttributeDatumEncryptedAlphaNumeric"/>.
    /// </summary>
    public enum AttributeDataEncryptionType : long
    {
        /// <summary>
        /// A zero value maps to Legacy, so an uninitialised field reads as the legacy encryption
        /// method rather than AES_128IV.
        /// </summary>
        Legacy = 0,

        AES_128IV = 1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        None = 2,
        // The configuration repository (017) sets this when an attribute becomes encrypted: the key
        // store's key with a random init vector.
        KeyStoreAndRandomInitVector = AES_128IV,
    }
}
