/*
 * Four bytes per palette entry, red first, unlike RGBQUAD's blue-first order.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct PALETTEENTRY
{
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Flags;
}
