using System;
using Meldanix.Types;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// GeneralPurpose is 0, so it is the default context and cannot be tested as a flag bit.
    /// </summary>
    [CLSCompliant(false)]
    [Flags]
    public enum DynamicKeyContext : long
    {
        // NOTE: GeneralPurpose includes OBSQL, SecDomain, any OB process that doesn't
        // know everything up front, like defining keycontext when requesting dynamickey
        GeneralPurpose = 0x00000000,
    }
}
