using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Invalid is -1 and the real token kinds start at 1, so zero is not a valid token type.
    /// </summary>
    public enum DisplayItemTokenType : long
    {
        Invalid         = -1,
                    
        Keyword         = 1,
        Attribute       = 2,
        WVAttribute     = 3,    // WebView defined items.
        AgendaAttribute = 4,    // Agenda displayed items.
        DisplayType = 5,
        KeywordType = 6,
        None = 0,
        Display = Attribute,    // The inbox query engine's name for an attribute display item.
    }
}
