/*
 * Native palette layout; palPalette always marshals as 256 inline entries, whatever palNumEntries
 * holds.
 */
using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct LOGPALETTE
{
    public short palVersion;

    public short palNumEntries;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public PALETTEENTRY[] palPalette;
}
