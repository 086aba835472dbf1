using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The stored browser settings of a hyperlink view item (its browsersettings column, read as a whole).
    /// </summary>
    [Flags]
    public enum HyperlinkBrowserSettings : long
    {
        None = 0x0
    }
}
