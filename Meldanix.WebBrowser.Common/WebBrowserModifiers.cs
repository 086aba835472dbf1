using System;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// The modifier keys of a key event, as the browser reports them.
    /// </summary>
    [Flags]
    public enum WebBrowserModifiers
    {
        None = 0
    }
}
