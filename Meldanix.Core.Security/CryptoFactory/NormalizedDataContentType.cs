/*
 * One-byte content type codes, each set explicitly, from Unspecified 0x00 to EncryptedBlock 0x05.
 */
using System;

namespace Meldanix.Core.Security.CryptoFactory
{
    [CLSCompliant(false)]
    internal enum NormalizedDataContentType : byte
    {
        Unspecified = 0x00,
        CryptoType = 0x01,
        Entropy = 0x02,
        KeyLocator = 0x03,
        ConsumerData = 0x04,
        EncryptedBlock = 0x05,
    }
}
