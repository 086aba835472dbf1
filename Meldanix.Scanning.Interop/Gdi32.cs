using System;
using System.Runtime.InteropServices;

namespace Meldanix.Scanning.Interop
{
    /// <summary>
    /// The gdi32 structures and calls the scanning interop uses.
    /// </summary>
    public static class Gdi32
    {
        /// <summary>
        /// BITMAPINFOHEADER: the header of a device-independent bitmap.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BitmapInfoHeader
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
        }

        /// <summary>
        /// Whether a BITMAPINFO's color table holds RGB values or palette indexes.
        /// </summary>
        public enum DibColorUsage : uint
        {
            DIB_RGB_COLORS = 0,
            DIB_PAL_COLORS = 1,
        }

        public static class NativeMethods
        {
            /// <summary>
            /// Copies the pixels of a device-independent bitmap to a device context.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern int SetDIBitsToDevice(IntPtr hdc, int xDest, int yDest, int width, int height,
                int xSrc, int ySrc, int startScan, int scanLines, IntPtr bits, IntPtr bitmapInfo, DibColorUsage colorUse);
        }
    }
}
