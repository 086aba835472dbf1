// Stand-in for Datalogics.PDFL.PathPaintOpFlags: path painting operations.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum PathPaintOpFlags
    {
        None = 0,
        Stroke = 1,
        Fill = 2,
        EoFill = 4,
        Clip = 8,
    }
}
