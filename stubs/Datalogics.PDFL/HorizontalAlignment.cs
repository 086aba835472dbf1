// Stand-in for Datalogics.PDFL.HorizontalAlignment: horizontal alignment.
using System;

namespace Datalogics.PDFL
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
    }
}
