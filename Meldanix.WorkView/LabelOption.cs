using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The stored flags of a label view item (its flags column, read as a whole).
    /// </summary>
    [Flags]
    public enum LabelOption : long
    {
        None = 0x0
    }
}
