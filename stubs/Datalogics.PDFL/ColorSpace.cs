// Stand-in for Datalogics.PDFL.ColorSpace: the colour spaces of a page image.
using System;

namespace Datalogics.PDFL
{
    public enum ColorSpace
    {
        DeviceGray,
        DeviceRGB,
        DeviceCMYK,
    }
}
