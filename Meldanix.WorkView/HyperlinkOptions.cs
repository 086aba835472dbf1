using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The stored flags of a hyperlink view item (its flags column, read as a whole).
    /// </summary>
    [Flags]
    public enum HyperlinkOptions : long
    {
        None = 0x0
    }
}
