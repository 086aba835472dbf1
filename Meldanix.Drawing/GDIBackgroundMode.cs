/*
 * Lists two background modes numbered from 1, so zero matches neither.
 */
namespace Meldanix.Drawing;

public enum GDIBackgroundMode
{
    Transparent = 1,
    Opaque = 2,
}
