/*
 * Describes a brush by its style, a uint color and a hatch style.
 */
namespace Meldanix.Drawing;

public struct LOGBRUSH
{
    public GDIBrushStyle lbStyle;
    public uint lbColor;
    public GDIHatchStyle lbHatch;
}
