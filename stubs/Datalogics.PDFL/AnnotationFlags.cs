// Stand-in for Datalogics.PDFL.AnnotationFlags: annotation flags (PDF reference values).
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum AnnotationFlags
    {
        None = 0,
        Invisible = 1,
        Hidden = 2,
        Print = 4,
        NoZoom = 8,
        NoRotate = 16,
        NoView = 32,
        ReadOnly = 64,
        Locked = 128,
        ToggleNoView = 256,
    }
}
