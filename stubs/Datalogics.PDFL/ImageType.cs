// Stand-in for Datalogics.PDFL.ImageType: image file types.
using System;

namespace Datalogics.PDFL
{
    public enum ImageType
    {
        Invalid,
        BMP,
        JPEG,
        PNG,
        TIFF,
        GIF,
    }
}
