/*
 * Lists six hatch styles, 0 to 5; HorizontalHatch aliases HS_HORIZONTAL.
 */
namespace Meldanix.Drawing;

public enum GDIHatchStyle
{
    HS_HORIZONTAL = 0,
    HorizontalHatch = HS_HORIZONTAL,
    HS_VERTICAL = 1,
    HS_FDIAGONAL = 2,
    HS_BDIAGONAL = 3,
    HS_CROSS = 4,
    HS_DIAGCROSS = 5,
}
