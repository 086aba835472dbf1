/*
 * Holds an int width and height, visible only inside this assembly.
 */
namespace Meldanix.Drawing;

internal struct SIZE
{
    public int Width;
    public int Height;
}
