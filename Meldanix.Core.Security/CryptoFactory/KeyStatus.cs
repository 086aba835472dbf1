using System;
using Meldanix.Types;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Active is 0, so a status is active when no flag bits are set.
    /// </summary>
    [CLSCompliant(false)]
    [Flags]
    public enum KeyStatus : long
    {
        // Normal key state
        Active = 0x00000000,
        // The key is deprecated, but may still be used in decryption until expiry
        Escrowed = 0x00000001,
    }
}
