// Stand-in for Datalogics.PDFL.ColorConvertCSpaceType: which colour spaces a colour conversion action applies to (callers give the bits as numbers).
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum ColorConvertCSpaceType
    {
    }
}
