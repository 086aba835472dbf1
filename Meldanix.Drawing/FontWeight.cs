/*
 * Lists weights from 100 to 900 in steps of 100, plus DONTCARE at zero; Normal and Bold alias
 * REGULAR and BOLD.
 */
namespace Meldanix.Drawing;

public enum FontWeight
{
    DONTCARE = 0,
    THIN = 100,
    EXTRALIGHT = 200,
    LIGHT = 300,
    REGULAR = 400,
    Normal = REGULAR,
    MEDIUM = 500,
    DEMIBOLD = 600,
    BOLD = 700,
    Bold = BOLD,
    ULTRABOLD = 800,
    HEAVY = 900,
}
