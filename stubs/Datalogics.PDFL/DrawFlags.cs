// Stand-in for Datalogics.PDFL.DrawFlags: page drawing options.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum DrawFlags
    {
        Default = 0,
        UseAnnotFaces = 1,
        UseLowQualityPageCaching = 2,
    }
}
