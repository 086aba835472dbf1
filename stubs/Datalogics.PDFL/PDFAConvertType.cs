// Stand-in for Datalogics.PDFL.PDFAConvertType: PDF/A conversion types.
using System;

namespace Datalogics.PDFL
{
    public enum PDFAConvertType
    {
        RGB1a,
        RGB1b,
        CMYK1a,
        CMYK1b,
    }
}
