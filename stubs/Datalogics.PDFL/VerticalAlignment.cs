// Stand-in for Datalogics.PDFL.VerticalAlignment: vertical alignment.
using System;

namespace Datalogics.PDFL
{
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
    }
}
