using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Bits of a keyword type's keytypeflags.
    /// </summary>
    [Flags]
    public enum KeywordFlag : long
    {
        /// <summary>
        /// The keyword type takes its values from a keyword data set
        /// (<see cref="Meldanix.Common.Core.KeyTypeFlags.KEY_USE_KEYWORD_DATA_SET"/>).
        /// </summary>
        Enum = 33554432L
    }
}
