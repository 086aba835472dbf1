using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The bits of a keyword type's second flags field (KEYTYPETABLE.KEYTYPEFLAGS2) that the keyword
    /// panel sets and the configuration repository reads. 0x100 is the synonym bit the keyword tables read.
    /// </summary>
    [Flags]
    public enum KeyTypeFlags2 : long
    {
        /// <summary>Values are compared case-sensitively.</summary>
        Sensitive = 0x1,
        CASE_SENSITIVE = Sensitive,
        /// <summary>Values are always shown left to right.</summary>
        ForceLTR = 0x2,
        /// <summary>The keyword takes its value from the file name on import.</summary>
        ProcessFileName = 0x4,
        /// <summary>Values are stored padded to the keyword's length.</summary>
        PADDED = 0x8,
    }
}
