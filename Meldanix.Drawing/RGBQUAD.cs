/*
 * Four bytes per color, laid out as blue, green, red, then reserved.
 */
using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct RGBQUAD
{
    public byte Blue;
    public byte Green;
    public byte Red;
    public byte Reserved;
}
