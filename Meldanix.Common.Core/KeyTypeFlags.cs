using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The mask and data set bits of a keyword type's keytypeflags, as the keyword type reads them
    /// (Meldanix.Common.Core.Keywords.KeywordType.MaskOptions and its option bits).
    /// </summary>
    [Flags]
    public enum KeyTypeFlags : long
    {
        Masked = 1L,
        StoreMask = 2L,
        MASKED_STORED = StoreMask,
        KEY_VALUES_FULL_ENTRY_REQUIRED = 8L,
        KEY_USE_KEYWORD_DATA_SET = 33554432L,
    }
}
