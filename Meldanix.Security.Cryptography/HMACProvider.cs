using System;
using System.Security.Cryptography;

namespace Meldanix.Security.Cryptography
{
    /// <summary>
    /// Computes and verifies keyed hashes (HMAC) with one key.
    /// </summary>
    public sealed class HMACProvider : IDisposable
    {
        private readonly HMAC _hmac;

        public HMACProvider(HMACProviderAlgorithm algorithm, byte[] key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            switch (algorithm)
            {
                case HMACProviderAlgorithm.SHA256:
                    _hmac = new HMACSHA256(key);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(algorithm));
            }
        }

        public byte[] ComputeHMAC(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            return _hmac.ComputeHash(data);
        }

        /// <summary>
        /// True when <paramref name="signature"/> is the HMAC of <paramref name="data"/>; the
        /// comparison takes the same time wherever the two differ.
        /// </summary>
        public bool VerifyHMAC(byte[] data, byte[] signature)
        {
            if (signature == null)
                throw new ArgumentNullException(nameof(signature));

            byte[] expected = ComputeHMAC(data);
            int difference = expected.Length ^ signature.Length;
            for (int i = 0; i < expected.Length && i < signature.Length; i++)
                difference |= expected[i] ^ signature[i];
            return difference == 0;
        }

        public void Dispose()
        {
            _hmac.Dispose();
        }
    }
}
