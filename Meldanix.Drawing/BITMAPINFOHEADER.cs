using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

/// <summary>
/// The Win32 BITMAPINFOHEADER: the size and format of a device-independent bitmap.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct BITMAPINFOHEADER
{
    public uint Size;
    public int Width;
    public int Height;
    public ushort Planes;
    public ushort BitCount;
    public uint Compression;
    public uint SizeImage;
    public int XPelsPerMeter;
    public int YPelsPerMeter;
    public uint ClrUsed;
    public uint ClrImportant;
}
