/*
 * File service server bit flags, stored as a long.
 */
using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum FileServiceServerFlags : long
    {
        fDisabledFlag = 0x00000001,
        fCenteraAppServerFlag = 0x00000002,
        /// <summary>
        /// A two-bit field covering bits 2 and 3 rather than a single flag; AND with it to read the
        /// encryption method.
        /// </summary>
        fEncryptionMethodMask = 0x0000000C,
        fReserved1 = 0x00000010,
        fReserved2 = 0x00000020,
        fTivoliAppServerFlag = 0x00000100,
        fPreferredServerFlag = 0x00000200,
        fIxosAppServerFlag = 0x00000400
    }
}
