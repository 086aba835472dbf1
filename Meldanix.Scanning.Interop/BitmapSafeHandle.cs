/*
 * Holds a pointer to unmanaged memory laid out as a packed device-independent bitmap, a header
 * followed by an optional colour table and the pixel rows, and BuildBitmap copies it into a new
 * managed Bitmap by drawing it onto the bitmap's device context. The parameterless constructor
 * allocates only the size of the header.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Meldanix.Scanning.Interop
{
    /// <seealso cref="Meldanix.Scanning.Interop.GlobalSafeHandle{Meldanix.Scanning.Interop.Gdi32.BitmapInfoHeader}" />
    public class BitmapSafeHandle : GlobalSafeHandle<Gdi32.BitmapInfoHeader>
    {
        /// <summary>
        /// Dividing the header's pixels-per-meter by this gives dots per inch, for example 11811 /
        /// 39.37008 ≈ 300 DPI.
        /// </summary>
        private const float InchesPerMeter = 39.37008f;

        /// <summary>Initializes a new instance of the <see cref="T:BitmapSafeHandle" /> class with newly allocated memory for a bitmap header.</summary>
        public BitmapSafeHandle()
            : this(Marshal.AllocHGlobal(Marshal.SizeOf<Gdi32.BitmapInfoHeader>()))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BitmapSafeHandle" /> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        public BitmapSafeHandle(IntPtr handle)
            : base(handle)
        { }

        /// <summary>
        /// Builds the bitmap.
        /// </summary>
        public Bitmap BuildBitmap()
        {
            var header = Value;
            // The handle points at the start of the header, which is also passed to
            // SetDIBitsToDevice as the bitmap info describing the pixel layout.
            var dataPtr = DangerousGetHandle();

            if (header.biSizeImage == 0)
            {
                header.biSizeImage = (uint)(((((header.biWidth * header.biBitCount) + 31) & ~31) >> 3) * header.biHeight);
            }

            // Pixel rows follow the header and a colour table of 4-byte entries; when biClrUsed is
            // 0 an image of 8 bits or fewer has a full table, for example 8 bpp gives 1 << 8 = 256
            // entries, so pixels start 40 + 1024 bytes past a 40-byte header, while 24 bpp gives
            // no table.
            long colors = header.biClrUsed;
            if ((colors == 0) && (header.biBitCount <= 8))
            {
                colors = 1 << header.biBitCount;
            }
            
            // Define pixel data
            var pixelDataPtr = new IntPtr((colors * 4) + header.biSize + dataPtr.ToInt64());

            var bitmap = new Bitmap(header.biWidth, header.biHeight);

            try
            {
                // Resolution is only set when both axes are positive; otherwise the new Bitmap
                // keeps its default resolution.
                if ((header.biXPelsPerMeter > 0) && (header.biYPelsPerMeter > 0))
                {
                    bitmap.SetResolution((float)header.biXPelsPerMeter / InchesPerMeter, (float)header.biYPelsPerMeter / InchesPerMeter);
                }

                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // The device context stays acquired only while SetDIBitsToDevice copies all
                    // biHeight scan lines starting at row 0, and ReleaseHdc must run before the
                    // Graphics is disposed.
                    var graphicsHandle = graphics.GetHdc();

                    Gdi32.NativeMethods.SetDIBitsToDevice(
                        graphicsHandle, 0, 0, header.biWidth, header.biHeight, 0, 0, 0, header.biHeight, pixelDataPtr, dataPtr, Gdi32.DibColorUsage.DIB_RGB_COLORS
                        );
                    
                    graphics.ReleaseHdc(graphicsHandle);
                }

                return bitmap;
            }
            catch
            {
                // On any failure the partly built bitmap is disposed before rethrowing, so the
                // caller owns a bitmap only on success.
                bitmap.Dispose();
                throw;
            }
        }
    }
}
