namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// The major product version in which an algorithm was introduced, and the compatibility
    /// version of the crypto configuration (cryptoconfig.versioncompat). Values are major version
    /// numbers, so they compare in release order; Undefined is below every version.
    /// </summary>
    public enum InauguralOnBaseVersion : long
    {
        Undefined = 0L,
    }
}
