using System;
using Meldanix.Types;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Master, KEK and DEK are distinct numbers, not separate bits, despite the Flags attribute;
    /// DEK equals Master OR KEK.
    /// </summary>
    [CLSCompliant(false)]
    [Flags]
    public enum DynamicKeyType : long
    {
        /// <summary>
        /// No Key Algorithm Family, not usable
        /// </summary>
        Unspecified = 0x00000000,
        /// <summary>
        /// No Key Algorithm Family, not usable
        /// </summary>
        None = 0x00000000,
        /// <summary>
        /// Master key, any consumers are expected to call GetAllActiveKeysByKeyAlgoFamilyAndContext and
        /// determine what can be decrypted.
        /// </summary>
        Master = 0x00000001,
        /// <summary>
        /// Key encryption key, used to encrypt DEK
        /// </summary>
        KEK = 0x00000002,
        /// <summary>
        /// Data encryption key, used to encrypt block data
        /// </summary>
        DEK = 0x00000003,
    }
}
