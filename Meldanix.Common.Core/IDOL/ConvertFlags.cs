/*
 * Four bit flags, each a distinct power of two, so they combine with bitwise OR.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum ConvertFlags {
        dtsConvInstantiateCOMObjects = 0x1,
        dtsConvDoNotComposePages = 0x2,
        dtsConvReturnHTML = 0x4,
        dtsConvAncorAfterHit = 0x8,
    }
}
