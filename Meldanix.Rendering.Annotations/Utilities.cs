using Meldanix.Drawing;
using System;
using System.Drawing;

namespace Meldanix.Rendering.Annotations
{
    internal class Utilities
    {
        /// <summary>
        /// Every handle is returned through a ref parameter, and the caller owns and deletes them.
        /// A failure throws, which can leave handles created earlier in this method unreleased.
        /// </summary>
        internal static void CreateGDIBitmap(ref IntPtr hDCDisplay, ref IntPtr hBitmap, ref IntPtr hDrawDC, BITMAPINFOHEADER info, bool requireColorBitmap)
        {
            hDCDisplay = GDI32.CreateDC("display", null, null, IntPtr.Zero);

            if (hDCDisplay == IntPtr.Zero)
            {
                throw new GDIException("Failed to create display device context.");
            }

            hDrawDC = GDI32.CreateCompatibleDC(hDCDisplay);

            if (hDrawDC == IntPtr.Zero)
            {
                throw new GDIException("Failed to create compatible device context.");
            }

            // Colour and multi-bit images get a bitmap matching the display. Monochrome output
            // gets a 1 bpp black-and-white bitmap that keeps the source resolution.
            if (requireColorBitmap || info.BitCount > 1)
            {
                hBitmap = GDI32.CreateCompatibleBitmap(hDCDisplay, info.Width, info.Height);
            }
            else
            {
                hBitmap = Utils.CreateHBitmap(hDCDisplay, info.Width, info.Height, 1, info.XPelsPerMeter, info.YPelsPerMeter, palette: Utils.BlackAndWhitePalette);
            }
        }

        /// <summary>
        /// These dimensions are used as a GUIDE ONLY! Set the width and height in the original bounding box if there 
        /// are no dimension and they're needed. Do not release the bitmap width into the code
        /// </summary>
        internal static Rectangle CalculateNoteTextRectangle(BITMAPINFOHEADER bitmapInfo, Rectangle highlightRectangle)
        {
            // The height is 0, so the note's height comes from the drawing call. For example, a
            // 2550-pixel-wide image gives a 510-pixel-wide note.
            Size size = new Size(bitmapInfo.Width / 5, 0);
            return new Rectangle(highlightRectangle.Location, size);
        }
    }
}
