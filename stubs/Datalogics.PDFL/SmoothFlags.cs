// Stand-in for Datalogics.PDFL.SmoothFlags: drawing smoothing options.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum SmoothFlags
    {
        None = 0,
        SmoothText = 1,
        SmoothVector = 2,
        SmoothImages = 4,
    }
}
