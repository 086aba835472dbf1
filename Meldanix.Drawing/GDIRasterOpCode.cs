/*
 * Lists raster operation codes as int values for SetRasterOp; SRCCOPY and SRCAND are aliases
 * sharing the values of SrcCopy and SrcAND.
 */
namespace Meldanix.Drawing;

public enum GDIRasterOpCode
{
    SrcCopy = 13369376,
    SRCCOPY = SrcCopy,
    SrcPaint = 15597702,
    SrcAND = 8913094,
    SRCAND = SrcAND,
    SrcInvert = 6684742,
    SrcErase = 4457256,
    NotSrcCopy = 3342344,
    NotSrcErase = 1114278,
    MergeCopy = 12583114,
    MergePaint = 12255782,
    DPa = 10485961,
    PatCopy = 15728673,
    PatPaint = 16452105,
    PatInvert = 5898313,
    DstInvert = 5570569,
    Blackness = 66,
    Whiteness = 16711778,
}
