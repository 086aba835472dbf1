using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Bits of a keyword type's keytypeflags2.
    /// </summary>
    [Flags]
    public enum KeywordFlag2 : long
    {
        /// <summary>
        /// The keyword type is a synonym keyword type (the bit dyn_keytable tests).
        /// </summary>
        Synonym = 0x100
    }
}
