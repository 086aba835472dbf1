using System;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Byte values may be stored with data, so existing values must stay fixed.
    /// </summary>
    [CLSCompliant(false)]
    // NOTE: IMPORTANT, DO NOT CHANGE THE ACTUAL TYPES, BREAKING CHANGE. ADD NEW ONES AS NEEDED!!!
    internal enum NormalizedDataType : byte
    {
        DT_None = 0x00,
        DT_Int8 = 0x01,
        DT_Int16 = 0x02,
        DT_Int32 = 0x03,
        DT_Int64 = 0x04,
        DT_Bytearray = 0x05,
        DT_UTF8 = 0x06,
    }
}
