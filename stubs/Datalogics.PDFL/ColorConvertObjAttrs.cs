// Stand-in for Datalogics.PDFL.ColorConvertObjAttrs: which kinds of page objects a colour conversion action applies to (callers give the bits as numbers).
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum ColorConvertObjAttrs
    {
    }
}
