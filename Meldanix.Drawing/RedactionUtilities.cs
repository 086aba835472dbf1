using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Contains helper methods used by this assembly when rendering redactions.
    /// </summary>
    internal class RedactionUtilities
    {
        // GetDeviceCaps index for the number of adjacent color bits per pixel
        private const int BITSPIXEL = 12;

        /// <summary>
        /// Returns true only for the plain, stamp image and stamp text flavors; every other flavor
        /// is treated as markup that may carry text.
        /// </summary>
        internal static bool IsImageStyle(IImageModification mod)
        {
            // All of the redactions are image style except markup style lines which could have text
            switch (mod.Properties.Flavor)
            {
                case RedactionFlavor.Plain:
                case RedactionFlavor.StampImage:
                case RedactionFlavor.StampText:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Splits a list in two given a method that takes the list's
        /// type as a parameter and returns a bool
        /// </summary>
        /// <param name="inFailed">
        /// Represents the source list, after this method has been called
        /// this list will contain all elements who's predicate
        /// has returned false
        /// </param>
        /// <param name="filter">The predicate used to filter inFailed</param>
        /// <returns>
        /// A list containing all elements in the
        /// source list who's passed-in predicate returns true
        /// </returns>
        internal static List<T> Split<T>(List<T> inFailed, Predicate<T> filter)
        {
            // FindAll runs before RemoveAll so the matches are copied out before they leave the
            // source list; reversing the order would return an empty list. The predicate is called
            // twice per element, so it must give the same answer both times.
            List<T> Success = inFailed.FindAll(filter);
            inFailed.RemoveAll(filter);
            return Success;
        }

        internal static bool DeleteDeviceContext(IntPtr hDC)
        {
            // A zero handle counts as success, so these helpers can be called unconditionally in
            // cleanup paths on handles that were never created.
            return (hDC == IntPtr.Zero) || GDI32.DeleteDC(hDC);
        }
        internal static bool DeleteObject(IntPtr hBitmap)
        {
            return (hBitmap == IntPtr.Zero) || GDI32.DeleteObject(hBitmap);
        }

        /// <summary>
        /// Pixel rectangles pass through unchanged. Otherwise each coordinate is multiplied by the
        /// header's pels-per-meter value, divided by 2.54 first for centimeters. Example: 100 with
        /// XPelsPerMeter 3780 in centimeters gives (int)(100 * 1488.19) = 148818.
        /// </summary>
        internal static Rectangle ConvertModificationRectangleToPixels(RedactionMetric metric, BITMAPINFOHEADER header, Rectangle rectangle)
        {
            if (metric == RedactionMetric.Pixels)
            {
                return rectangle;
            }

            float XPelsPerMeter = header.XPelsPerMeter;
            float YPelsPerMeter = header.YPelsPerMeter;

            if (metric == RedactionMetric.Centimeters)
            {
                // There's 2.54 centimeters every inch, PER Meter
                XPelsPerMeter = XPelsPerMeter / 2.54f;

                // There's 2.54 centimeters every inch, PER Meter
                YPelsPerMeter = YPelsPerMeter / 2.54f;
            }

            //
            // The modifications are given in cm, dots or pixels and need to be converted
            //
            return new Rectangle(IntTimesFloatToInt(rectangle.X, XPelsPerMeter),
                IntTimesFloatToInt(rectangle.Y, YPelsPerMeter),
                IntTimesFloatToInt(rectangle.Width, XPelsPerMeter),
                IntTimesFloatToInt(rectangle.Height, YPelsPerMeter));
        }

        internal static int IntTimesFloatToInt(int theInt, float theFloat)
        {
            // The cast truncates toward zero rather than rounding, so 2.9 becomes 2 and -2.9
            // becomes -2.
            return (int)(theInt * theFloat);
        }

        internal static IntPtr LoadHandles(IntPtr hOutParamIndependentDisplayDc, IntPtr hOutParamCompat1OutDcRecievesBitmap, out IntPtr hOldBitmap, IntPtr hBitmap, out BITMAPINFOHEADER header, out BITMAPINFO info, IImage image)
        {
            // Any bitmap passed in is deleted first, and the caller's variable still holds the old
            // handle; only the returned handle is the live one.
            DeleteObject(hBitmap);

            header = image.GetBitmapInfoHeader();
            info = image.GetInfo();

            // 1 bit per pixel is far too slow to do anything with, so most of the time
            // we'll just promote the bitmap to 24-bits...
            if (image.CurrentBitsPerPixel == BitDepth.OneBitPerPixel)
            {
                // The header and info are read before promotion, so they still describe the 1 bpp
                // image; only the width and height are used afterwards.
                image.PromoteTo24Bits();
            }

            //create bitmap
            // 1bpp bitmaps, even if dependent, have to favor the display DC instead of the
            // destination bitmap's DC -
            hBitmap = GDI32.CreateCompatibleBitmap(hOutParamIndependentDisplayDc, info.Header.Width, info.Header.Height);
            if (hBitmap == IntPtr.Zero)
            {
                throw new GDIException("Failed to create bitmap.");
            }

            //select objects into dc
            hOldBitmap = GDI32.SelectObject(hOutParamCompat1OutDcRecievesBitmap, hBitmap);
            if (hOldBitmap == IntPtr.Zero)
            {
                throw new GDIException("SelectObject call failed");
            }

            return hBitmap;
        }

        internal static void CreateDCs(out IntPtr hOutParamIndependentDisplayDc, out IntPtr hOutParamCompat1OutDc)
        {
            // If the second creation fails, the display DC is left in the out parameter; callers
            // free both in a finally block.
            hOutParamIndependentDisplayDc = GDI32.CreateDC("display", null, null, IntPtr.Zero);
            if (hOutParamIndependentDisplayDc == IntPtr.Zero)
            {
                throw new GDIException("Failed to create display device context.");
            }
            //create destination device context that will recieve our bitmap
            hOutParamCompat1OutDc = GDI32.CreateCompatibleDC(hOutParamIndependentDisplayDc);
            if (hOutParamCompat1OutDc == IntPtr.Zero)
            {
                throw new GDIException("Failed to create compatible device context.");
            }
        }

        /// <summary>
        /// Font sizes are treated as points and scaled by document DPI over 72. A missing DPI axis
        /// takes the other axis's value, and with neither set the scale stays 1. Example: height 12
        /// at 300 dpi gives (int)(12 * 4.1667) = 50. The caller owns the returned HFONT.
        /// </summary>
        internal static void GenerateHFONT(IImageModification mod, ref IntPtr font)
        {
            IntPtr lf = IntPtr.Zero;

            try
            {
                double horizontalxscale = 1.0;
                double verticalxscale = 1.0;

                if (mod.Properties.DocDpiY != null || mod.Properties.DocDpiX != null)
                {
                    var docXDpiTemp = mod.Properties.DocDpiX != null ? mod.Properties.DocDpiX.Value : mod.Properties.DocDpiY.Value;
                    var docYDpiTemp = mod.Properties.DocDpiY != null ? mod.Properties.DocDpiY.Value : mod.Properties.DocDpiX.Value;

                    horizontalxscale = docXDpiTemp / 72.0;

                    verticalxscale = docYDpiTemp / 72.0;
                }

                // The unmanaged LOGFONT buffer is always freed in the finally block;
                // CreateFontIndirect does not keep the pointer after the call.
                lf = Marshal.AllocHGlobal(Marshal.SizeOf(new LOGFONT()));

                Marshal.StructureToPtr(new LOGFONT
                {
                    Height = (int)(mod.Properties.MarkupTextFontHeight * verticalxscale),
                    Width = (int)(mod.Properties.MarkupTextFontWidth * horizontalxscale),
                    Escapement = mod.Properties.MarkupTextFontEscapement,
                    Orientation = mod.Properties.MarkupTextFontOrientation,
                    Weight = mod.Properties.MarkupTextFontWeight,
                    Italic = mod.Properties.MarkupTextFontItalic,
                    Underline = mod.Properties.MarkupTextFontUnderline,
                    StrikeOut = mod.Properties.MarkupTextFontStrikeout,
                    CharSet = mod.Properties.MarkupTextFontCharSet,
                    OutPrecision = mod.Properties.MarkupTextFontOutPrecision,
                    ClipPrecision = mod.Properties.MarkupTextFontClipPrecision,
                    Quality = mod.Properties.MarkupTextFontQuality,
                    PitchAndFamily = mod.Properties.MarkupTextFontPitchAndFamily,
                    FaceName = string.IsNullOrEmpty(mod.Properties.MarkupTextFontName) ? "Times New Roman" : mod.Properties.MarkupTextFontName
                }, lf, true);

                font = GDI32.CreateFontIndirect(lf);
            }
            finally
            {
                if (lf != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(lf);
                }
            }
        }

        internal static void RenderPage(IImage image, IntPtr hdc, Rectangle source, Rectangle destination)
        {
            // The crop rectangle stays set on the image after this call returns.
            image.SetCropRectangle(source.Left, source.Top, source.Width, source.Height);
            // Render at the right offset
            image.RenderToDevice(hdc, destination.Left, destination.Top, destination.Width, destination.Height);
        }

        /// <summary>
        /// Replaces each entry in the list with a new dithered 1 bpp image. Each source image is
        /// disposed as soon as it has been rendered, even if rendering throws. If an exception
        /// occurs partway, the list is left unchanged but the images already processed have been
        /// disposed.
        /// </summary>
        internal static void ConvertPagesToBitonal(List<IImage> images)
        {
            IntPtr hOutParamCompat1OutDc = IntPtr.Zero;

            IntPtr hOutParamIndependentDisplayDc = IntPtr.Zero;

            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hOldBitmap = IntPtr.Zero;

            try
            {
                //create display device context for creation of other objects
                CreateDCs(out hOutParamIndependentDisplayDc, out hOutParamCompat1OutDc);

                // Capture our images into this list
                System.Collections.Generic.List<IImage> bitonalImages = new System.Collections.Generic.List<IImage>(images.Count);

                foreach (IImage image in images)
                {
                    // Releases any bitmap left from the previous pass; after FromBitmap the handle
                    // is deleted and cleared, so this normally has nothing to release.
                    DeleteObject(hBitmap);

                    image.GetBitmapInfoHeader();

                    BITMAPINFO bmpInfo = image.GetInfo();

                    if (bmpInfo.Header.BitCount == 1)
                    {
                        // Bitonal sources get a true 1 bpp bitmap; everything else is rendered at
                        // the display's depth.
                        hBitmap = GDI32.CreateBitmap(bmpInfo.Header.Width, bmpInfo.Header.Height, 1, 1, IntPtr.Zero);
                    }
                    else
                    {
                        hBitmap = GDI32.CreateCompatibleBitmap(hOutParamIndependentDisplayDc, bmpInfo.Header.Width, bmpInfo.Header.Height);
                    }

                    if (hBitmap == IntPtr.Zero)
                    {
                        throw new GDIException("Failed to create bitmap.");
                    }

                    // select destination device context
                    hOldBitmap = GDI32.SelectObject(hOutParamCompat1OutDc, hBitmap);
                    if (hOldBitmap == IntPtr.Zero)
                    {
                        throw new GDIException("SelectObject call failed");
                    }

                    var rect = new Rectangle(0, 0, bmpInfo.Header.Width, bmpInfo.Header.Height);
                    try
                    {
                        RenderPage(image, hOutParamCompat1OutDc, rect, rect);
                    }
                    finally
                    {
                        image.Dispose();
                    }

                    // The old bitmap is selected back before FromBitmap and DeleteObject run,
                    // because a bitmap still selected into a DC cannot be deleted.
                    GDI32.SelectObject(hOutParamCompat1OutDc, hOldBitmap);

                    IImage ret = Image.FromBitmap(hBitmap);
                    DeleteObject(hBitmap);
                    hBitmap = IntPtr.Zero;

                    // If this display is in CMYK colorspace, lets convert to RGB first, so that
                    // we get valuable color data from the device (Otherwise it'll be all black)
                    if (GDI32.GetDeviceCaps(hOutParamIndependentDisplayDc, BITSPIXEL) == 32 /* 32 bits per pixel CMYK Output */)
                    {
                        Utils.CastToImage(ret).TryCMYKToRGB();
                    }

                    ret.DitherBayerMono();
                    bitonalImages.Add(ret);
                }

                // Clear and repopulate our List<>
                images.Clear();
                foreach (IImage image in bitonalImages)
                {
                    images.Add(image);
                }
            }
            finally
            {
                DeleteObject(hBitmap);
                DeleteDeviceContext(hOutParamCompat1OutDc);
                DeleteDeviceContext(hOutParamIndependentDisplayDc);
            }
        }
    }
}
