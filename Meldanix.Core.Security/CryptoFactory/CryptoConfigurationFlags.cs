/*
 * Bit flags for crypto configuration. Each member is a distinct power of two, so any combination
 * fits in one long.
 */
using System;

namespace Meldanix.Core.Security.CryptoFactory
{
    [CLSCompliant(false)]
    [Flags]
    public enum CryptoConfigurationFlags : long
    {
        UserModified = 0x00000001,
        DynamicKeyEncryptionEnabled = 0x00000002,
        DynamicKeyDecryptionEnabled = 0x00000004,
        AllowFallbackToGeneralPurposeContext = 0x00000008,
    }
}
