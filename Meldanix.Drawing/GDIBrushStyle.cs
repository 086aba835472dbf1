/*
 * Lists brush styles as uint values; Solid aliases BS_SOLID, and BS_HOLLOW and BS_NULL share 1.
 */
namespace Meldanix.Drawing;

public enum GDIBrushStyle : uint
{
    BS_SOLID = 0U,
    Solid = BS_SOLID,
    BS_HOLLOW = 1U,
    BS_NULL = 1U,
    BS_HATCHED = 2U,
    BS_PATTERN = 3U,
    BS_INDEXED = 4U,
    BS_DIBPATTERN = 5U,
    BS_DIBPATTERNPT = 6U,
    BS_PATTERN8X8 = 7U,
    BS_DIBPATTERN8X8 = 8U,
    BS_MONOPATTERN = 9U,
}
