// Stand-in for Datalogics.PDFL.LineEndingStyle: line ending styles.
using System;

namespace Datalogics.PDFL
{
    public enum LineEndingStyle
    {
        None,
        Square,
        Circle,
        Diamond,
        OpenArrow,
        ClosedArrow,
        Butt,
        ROpenArrow,
        RClosedArrow,
        Slash,
        Arrow,
    }
}
