// Stand-in for Datalogics.PDFL.HighlightStyle: how a link annotation shows that it is clicked.
using System;

namespace Datalogics.PDFL
{
    public enum HighlightStyle
    {
        None,
        Invert,
        Outline,
        Push,
    }
}
