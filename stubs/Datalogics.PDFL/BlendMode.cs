// Stand-in for Datalogics.PDFL.BlendMode: blend modes.
using System;

namespace Datalogics.PDFL
{
    public enum BlendMode
    {
        Normal,
        Multiply,
        Screen,
        Overlay,
        Darken,
        Lighten,
    }
}
