/*
 * Maps each hash algorithm value to a new framework hash algorithm wrapped in a HashProvider.
 * Every call creates a fresh instance, which the caller owns and disposes.
 */
using System;
using System.Security.Cryptography;

namespace Meldanix.Security.Cryptography
{
    /// <summary>
    /// Gives a new hash provider of the requested algorithm; the caller disposes it.
    /// </summary>
    public static class HashProviderFactory
    {
        public static HashProvider GetHashProvider(HashProviderAlgorithm algorithm)
        {
            switch (algorithm)
            {
                case HashProviderAlgorithm.Md5:
                    return new HashProvider(MD5.Create());
                case HashProviderAlgorithm.Sha1:
                    return new HashProvider(SHA1.Create());
                // The SHA256 alias has the same value as Sha256, so it also lands here.
                case HashProviderAlgorithm.Sha256:
                    return new HashProvider(SHA256.Create());
                case HashProviderAlgorithm.Sha512:
                    return new HashProvider(SHA512.Create());
                default:
                    // Any other value, such as an out-of-range integer cast to the enum, throws.
                    throw new ArgumentOutOfRangeException(nameof(algorithm));
            }
        }
    }
}
