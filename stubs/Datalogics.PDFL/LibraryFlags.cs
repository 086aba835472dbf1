// Stand-in for Datalogics.PDFL.LibraryFlags.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum LibraryFlags
    {
        None = 0,
        RetryFontManagerLoad = 1,
    }
}
