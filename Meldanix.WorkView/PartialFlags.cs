using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The flags stored with a partial.
    /// </summary>
    [Flags]
    public enum PartialFlags : long
    {
        None = 0
    }
}
