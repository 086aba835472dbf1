using System.Drawing;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

/// <summary>
/// The Win32 RECT: the left, top, right and bottom edges; right and bottom lie just outside.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct RECT
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    public RECT(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public int Width => Right - Left;

    public int Height => Bottom - Top;

    public static RECT FromRectangle(Rectangle rectangle)
    {
        return new RECT { Left = rectangle.Left, Top = rectangle.Top, Right = rectangle.Right, Bottom = rectangle.Bottom };
    }
}
