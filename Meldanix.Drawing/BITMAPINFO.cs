using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

/// <summary>
/// The Win32 BITMAPINFO: a bitmap's header followed by its colour table (256 entries, the most a
/// palette image has).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct BITMAPINFO
{
    public BITMAPINFOHEADER Header;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public RGBQUAD[] Colors;
}
