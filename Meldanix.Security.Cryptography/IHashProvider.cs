using System;

namespace Meldanix.Security.Cryptography
{
    /// <summary>
    /// Computes hashes with one algorithm.
    /// </summary>
    public interface IHashProvider : IDisposable
    {
        byte[] ComputeHash(byte[] buffer);
    }
}
