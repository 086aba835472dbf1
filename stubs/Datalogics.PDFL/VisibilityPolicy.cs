// Stand-in for Datalogics.PDFL.VisibilityPolicy: when optional content is visible.
using System;

namespace Datalogics.PDFL
{
    public enum VisibilityPolicy
    {
        AllOn,
        AnyOn,
        AnyOff,
        AllOff,
    }
}
