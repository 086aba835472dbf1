namespace Meldanix.Security.Cryptography
{
    /// <summary>
    /// The hash algorithms an <see cref="HMACProvider"/> signs with.
    /// </summary>
    public enum HMACProviderAlgorithm
    {
        SHA256,
    }
}
