namespace Meldanix.WorkView
{
    /// <summary>
    /// Zero is ASCIIOnlyRC4, so an unset algorithm reads as that one and not as AES256; these
    /// numbers are probably stored with encrypted data.
    /// </summary>
    public enum EncryptionAlgorithm : long
    {
        /// <summary>
        /// Uses the RC4 Algorithm with a slight variation that only stores
        /// ASCII characters.
        /// </summary>
        ASCIIOnlyRC4 = 0,

        /// <summary>
        /// Uses the RC4 Algorithm with a slight variation that stores ANY kind
        /// of Unicode character.
        /// </summary>
        UnicodeSafeRC4 = 1,

        /// <summary>
        /// Uses the AES (Rijndael) Algorithm with a 256-bit key.
        /// </summary>
        AES256 = 2
    }
}
