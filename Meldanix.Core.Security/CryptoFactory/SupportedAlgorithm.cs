namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// An algorithm an indicator translator can write, with the version that introduced it.
    /// </summary>
    internal class SupportedAlgorithm
    {
        public SupportedAlgorithm(CryptoObjectType algorithm, InauguralOnBaseVersion version)
        {
            Algorithm = algorithm;
            Version = version;
        }

        public CryptoObjectType Algorithm { get; }

        public InauguralOnBaseVersion Version { get; }
    }
}
