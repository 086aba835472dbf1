namespace Meldanix.Core
{
    /// <summary>
    /// The one-way (hash) algorithms a checksum or digest is computed with.
    /// </summary>
    public enum OneWayAlgorithm
    {
        Sha256,

        BouncyCastleSHA256
    }
}
