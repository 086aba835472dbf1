// Stand-in for Datalogics.PDFL.FontCreateFlags: font creation options.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum FontCreateFlags
    {
        None = 0,
        Embedded = 1,
        Subset = 2,
    }
}
