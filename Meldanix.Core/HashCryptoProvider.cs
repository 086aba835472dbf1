using System;
using System.IO;
using System.Security.Cryptography;

namespace Meldanix.Core
{
    /// <summary>
    /// Computes the hash of a stream with a one-way algorithm. Both SHA-256 members give the
    /// same SHA-256 digest; the framework's implementation computes it.
    /// </summary>
    public sealed class HashCryptoProvider : IDisposable
    {
        private HashAlgorithm _algorithm;

        public HashCryptoProvider(OneWayAlgorithm algorithm)
        {
            switch (algorithm)
            {
                case OneWayAlgorithm.Sha256:
                case OneWayAlgorithm.BouncyCastleSHA256:
                    _algorithm = SHA256.Create();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(algorithm), algorithm, "Unsupported one-way algorithm.");
            }
        }

        /// <summary>
        /// Hashes the stream from its current position to its end.
        /// </summary>
        public byte[] Hash(Stream stream)
        {
            if (_algorithm == null)
            {
                throw new ObjectDisposedException(nameof(HashCryptoProvider));
            }
            return _algorithm.ComputeHash(stream);
        }

        public void Dispose()
        {
            if (_algorithm != null)
            {
                _algorithm.Dispose();
                _algorithm = null;
            }
        }
    }
}
