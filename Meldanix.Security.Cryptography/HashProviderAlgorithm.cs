namespace Meldanix.Security.Cryptography
{
    /// <summary>
    /// The hash algorithms <see cref="HashProviderFactory"/> gives.
    /// </summary>
    public enum HashProviderAlgorithm
    {
        Md5,
        Sha1,
        Sha256,
        Sha512,

        /// <summary>The name some callers use for <see cref="Sha256"/>.</summary>
        SHA256 = Sha256,
        /// <summary>The name some callers use for <see cref="Sha512"/>.</summary>
        SHA512 = Sha512,
    }
}
