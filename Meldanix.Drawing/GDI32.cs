using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace Meldanix.Drawing
{
    /// <summary>
    /// The GDI methods we are using
    /// </summary>
    public static class GDI32
    {
        /// <summary>
        /// Win32 mapping modes, as SetMapMode takes them.
        /// </summary>
        public enum MappingModes
        {
            MM_TEXT = 1,
        }

        /// <summary>
        /// Win32 raster operation codes, as BitBlt takes them.
        /// </summary>
        public enum RasterOperations : uint
        {
            WHITENESS = 0x00FF0062,
        }

        /// <summary>
        /// AngleArc also draws a straight line from the current position to the start of the arc
        /// and leaves the current position at the arc's end. Both angles are in degrees.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool AngleArc(
            IntPtr hdc,                 // handle to DC
            int X,                      // x-coordinate of arc's center
            int Y,                      // y-coordinate of arc's center
            uint dwRadius,              // angleArc radius
            float eStartAngle,          // startAngleArc
            float eSweepAngle           // sweepAngleArc
            );

        /// <summary>
        /// dwRop takes a ternary raster operation code. Source and destination share one width and
        /// height, so this never stretches.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(
            IntPtr hdc,                 // handle to destination DC
            int nXDest,                 // x-coord of destination upper-left corner
            int nYDest,                 // y-coord of destination upper-left corner
            int nWidth,                 // width of destination rectangle
            int nHeight,                // height of destination rectangle
            IntPtr hdcSrc,              // handle to source DC
            int nXSrc,                  // x-coordinate of source upper-left corner
            int nYSrc,                  // y-coordinate of source upper-left corner
            uint dwRop                  // raster operation code
            );

        /// <summary>
        /// Closing ends recording on the DC. The returned metafile handle must be released with
        /// DeleteEnhMetaFile.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CloseEnhMetaFile(IntPtr hdc);

        /// <summary>
        /// Each scan line in lpvBits must be padded to a 16-bit boundary. Passing IntPtr.Zero
        /// leaves the bits uninitialized.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateBitmap(
            int nWidth,                 // bitmap width, in pixels
            int nHeight,                // bitmap height, in pixels
            uint cPlanes,               // number of color planes
            uint cBitsPerPel,           // number of bits per pixel
            IntPtr lpvBits              // address to array containing color data
            );

        /// <summary>
        /// The bitmap takes the format of the given DC. A fresh memory DC holds a 1x1 monochrome
        /// bitmap, so passing one yields a monochrome bitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc,
            int width,
            int height);

        /// <summary>
        /// A new memory DC holds a 1x1 monochrome bitmap until a real bitmap is selected into it.
        /// Release it with DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        /// <summary>
        /// A DC from CreateDC must be released with DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateDC(
            string driver,              // pointer to string specifying the driver name
            string device,              // pointer to string specifying the name of device name
            string output,              // pointer to string specifying pointer to an OUTPUT file
            IntPtr initData             // optional printer data
            );

        /// <summary>
        /// pvBits receives a pointer to pixel memory owned by the returned bitmap. That pointer is
        /// invalid once the bitmap is deleted with DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateDIBSection(
            IntPtr hdc,
            ref BITMAPINFO bmi,
            uint Usage,                 // may be DIB_PAL_COLORS or DIB_RGB_COLORS
            out IntPtr pvBits,
            IntPtr hSection,
            uint dwOffset
            );

        /// <summary>
        /// A null file name records to memory. lpRect is in units of .01 millimetre.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateEnhMetaFile(
            IntPtr hdcRef,              // handle to reference device context
            string lpFilename,          // file name
            ref RECT lpRect,            // rectangle supplied by caller
            string lpDescription        // description string 
            );

        /// <summary>
        /// GDI copies the LOGFONT during the call, so the buffer can be freed straight after. The
        /// font must be released with DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateFontIndirect(IntPtr logFont);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateHatchBrush(
            int fnStyle,                // brush style
            uint clrref                 // brush color value
            );

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePalette(ref LOGPALETTE logpalette);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePatternBrush(IntPtr bitmap);

        /// <summary>
        /// crColor is a COLORREF laid out as 0x00BBGGRR, the form ColorTranslator.ToWin32 produces.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePen(
            int fnPenStyle,             // pen style
            int nWidth,                 // pen width
            uint crColor                // pen color
            );

        /// <summary>
        /// The brush is not owned by any DC and must be released with DeleteObject once it is no
        /// longer selected.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateSolidBrush(uint crColor);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteEnhMetaFile(IntPtr hemf);

        /// <summary>
        /// An object must not be deleted while it is still selected into a DC. Stock objects need
        /// no deletion.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Points are converted in place, and nCount must not exceed the array length.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern bool DPtoLP(
            IntPtr hdc,             // handle to device context
            [In][Out] POINT[] lpPoints, // array of structures
            int nCount                  // number of points
            );

        [DllImport("gdi32.dll")]
        public static extern bool Ellipse(
            IntPtr hdc,                 // device context
            int nLeftRect,              // x-coord of bounding rectangle's upper-left corner
            int nTopRect,               // y-coordinate of bounding rectangle's upper-left corner
            int nRightRect,             // x-coord of bounding rectangle's lower-right corner
            int nBottomRect             // y-coordinate of bounding rectangle's lower-right corner
            );

        [DllImport("gdi32.dll")]
        public static extern int EndPage(IntPtr hdc);

        /// <summary>
        /// GDI batches drawing calls. Flush before reading or writing DIB section bits directly, or
        /// pending drawing may be missing.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool GdiFlush();

        /// <summary>
        /// lpStyle may be null when dwStyleCount is zero. A custom dash pattern is read only with
        /// PS_USERSTYLE.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr ExtCreatePen(uint dwPenStyle,
                                                uint dwWidth,
                                                [In] ref LOGBRUSH lplb,
                                                uint dwStyleCount,
                                                uint[]? lpStyle);

        /// <summary>
        /// Same entry point as GetTextExtentPoint32, but it takes a StringBuilder. size must point
        /// to caller-owned memory that can hold a SIZE, which is two 32-bit integers.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetTextExtentPoint32W", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern bool GetCharSize(IntPtr hdc,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder str,
            int len, IntPtr size);

        [DllImport("gdi32.dll")]
        public static extern bool GetCurrentPositionEx(
            IntPtr hdc,     // handle to DC
            out POINT lpPoint   // current position
            );

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(
            IntPtr hdc,                 // handle to DC
            int deviceCapIndex          // device-capability index
            );

        [DllImport("gdi32.dll")]
        public static extern IntPtr GetEnhMetaFile(
            string lpszMetaFile         // file name
            );

        [DllImport("gdi32.dll")]
        public static extern int GetMapMode(
            IntPtr hdc                  // handle to DC
            );

        [DllImport("gdi32.dll")]
        public static extern int GetObject(
            IntPtr gdiObject,   // handle to graphics object of interest
            int sizeOfBuffer,               // size of buffer for object information
            IntPtr info                     // buffer for object information
            );

        [DllImport("gdi32.dll")]
        public static extern IntPtr GetStockObject(int stockObjectType);

        [DllImport("gdi32.dll", EntryPoint = "GetTextExtentPoint32W", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern bool GetTextExtentPoint32(IntPtr hdc,
            [MarshalAs(UnmanagedType.LPWStr)] string str,
            int len, IntPtr size);

        /// <summary>
        /// With CharSet.Ansi and no ExactSpelling, the runtime binds the ANSI export
        /// GetTextMetricsA. TEXTMETRICS must therefore use that variant's single-byte character
        /// fields.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetTextMetrics", CharSet = CharSet.Ansi)]
        public static extern bool GetTextMetrics(IntPtr hdc, out TEXTMETRICS metrics);

        /// <summary>
        /// The result packs the height in the high word and the width in the low word, and zero
        /// means failure. With no tab positions, tabs expand to eight average character widths.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetTabbedTextExtentW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int GetTabbedTextExtent(IntPtr hDC,
            [MarshalAs(UnmanagedType.LPWStr)] string str,
            int nCount, int nTabPositions, int[] lpnTabStopPositions);

        [DllImport("gdi32.dll")]
        public static extern bool LineTo(
            IntPtr hdc,                 // device context
            int nXEnd,                  // x-coordinate of endpoint
            int nYEnd);                 // y-coordinate of endpoint

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern bool LPtoDP(
            IntPtr hdc,                         // handle to device context
            [In][Out] POINT[] lpPoints, // array of structures
            int nCount                          // number of points in 'lpPoints'
            );

        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern bool MoveToEx(
            IntPtr hdc,                 // device context
            int X,                      // x-coordinate of new current position
            int Y,                      // y-coordinate of new current position
            IntPtr lpPoint              // draw data <- because C++ uses null as default, C# needs IntPr.Zero
            );

        /// <summary>
        /// Fills with the brush currently selected into the DC, combined by the raster operation.
        /// No pen is used.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool PatBlt(
            IntPtr hdc,                 // handle to DC
            int xLeft,                  // x-coord of upper-left corner of rectangle
            int yLeft,                  // y-coord of upper-left corner of rectangle
            int width,                  // rectangle width
            int height,                 // rectangle height
            uint rasterOpCode           // raster operation code
            );

        [DllImport("gdi32.dll")]
        public static extern bool Pie(
            IntPtr hdc,                 // handle to DC
            int nLeftRect,              // x-coord of bounding rectangle's upper-left corner
            int nTopRect,               // y-coordinate of bounding rectangle's upper-left corner
            int nRightRect,             // x-coord of bounding rectangle's lower-right corner
            int nBottomRect,    // y-coordinate of bounding rectangle's lower-right corner
            int nXRadial1,              // x-coord of first radial's endpoint
            int nYRadial1,              // y-coord of first radial's endpoint
            int nXRadial2,              // x-coordinate of second radial's endpoint
            int nYRadial2               // y-coordinate of second radial's endpoint
            );

        [DllImport("gdi32.dll")]
        public static extern bool PlayEnhMetaFile(
            IntPtr hdc,                 // handle to DC
            IntPtr hemf,                // handle to an enhanced metafile
            ref RECT lpRect     // bounding rectangle
            );

        [DllImport("gdi32.dll")]
        public static extern bool Polygon(
            IntPtr hdc,             // device context
            POINT[] lpPoints,       // array containing polygon vertices
            int nCount              // count of points in the array
            );

        [DllImport("gdi32.dll")]
        public static extern int RealizePalette(
            IntPtr hDC                  // handle to device context
            );

        /// <summary>
        /// The outline uses the selected pen and the interior the selected brush. The right and
        /// bottom edges are excluded from the filled area.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool Rectangle(
            IntPtr hdc,                 // handle to DC
            int nLeftRect,              // x-coord of upper-left corner of rectangle
            int nTopRect,               // y-coord of upper-left corner of rectangle
            int nRightRect,             // x-coord of lower-right corner of rectangle
            int nBottomRect             // y-coord of lower-right corner of rectangle
           );

        [DllImport("gdi32.dll")]
        public static extern bool RoundRect(
            IntPtr hDC,             // handle to device context
            int nLeftRect,                  // x-coord of upper-left corner of rectangle
            int nTopRect,                   // y-coord of upper-left corner of rectangle
            int nRightRect,                 // x-coord of lower-right corner of rectangle
            int nBottomRect,                // y-coord of lower-right corner of rectangle
            int nWidth,                     // width of rounding ellipse
            int nHeight                     // height of rounding ellipse
            );

        /// <summary>
        /// Returns the object previously selected. Put it back before deleting the new object or
        /// the DC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(
            IntPtr hdc,                 // handle to DC
            IntPtr hgdiobj              // handle to object
            );

        /// <summary>
        /// The palette reaches the device only after RealizePalette is called on the same DC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectPalette(
            IntPtr hDC,                         // handle to DC
            IntPtr hPalette,                    // handle to logical palette
            bool bForceBackground               // foreground- or background-mode option
            );

        [DllImport("gdi32.dll")]
        public static extern int SetArcDirection(

            IntPtr hdc,             // device context
            int ArcDirection
            );

        /// <summary>
        /// Returns the previous background colour. The colour shows only where the background mode
        /// is opaque.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern uint SetBkColor(
         IntPtr hdc,                 // handle to DC
         uint crColor                // background color
         );

        [DllImport("gdi32.dll")]
        public static extern int SetBkMode(
              IntPtr hdc,                 // handle to DC
              int bkMode                  // mode to be set
              );

        [DllImport("gdi32.dll")]
        public static extern uint SetMapMode(
            IntPtr hdc,                 // handle to DC
            int mode
            );

        [DllImport("gdi32.dll")]
        public static extern int SetROP2(
            IntPtr hdc,                 // handle to DC
            int fnDrawMode              // drawing mode
            );

        [DllImport("gdi32.dll")]
        public static extern uint SetTextColor(
         IntPtr hdc,                 // handle to DC
         uint crColor                // text color
         );

        [DllImport("gdi32.dll")]
        public static extern int StartPage(
            IntPtr hDC                  // handle to device context
            );

        /// <summary>
        /// len counts UTF-16 characters, not bytes, and the string need not be null-terminated.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern bool TextOutW(
            IntPtr hdc,                 // handle to DC
            int xStart,                 // x-coordinate of reference point
            int yStart,                 // y-coordinate of reference point
            [MarshalAs(UnmanagedType.LPTStr)] string str,    // string
            int len
            );

        /// <summary>
        /// Size is helpful in determining text sizes
        /// </summary>
        /// <param name="hDC"></param>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static Size GetOutputTextExtent(
                IntPtr hDC,
                string str,
                int len)
        {
            // This buffer receives the SIZE result. System.Drawing.Size has the same layout, width
            // then height as two 32-bit ints, so it is read straight back as a Size.
            IntPtr unmanagedPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SIZE)));

            // The extent is in logical units of the font currently selected into hDC.
            GetTextExtentPoint32(hDC, str, len, unmanagedPointer);

            Size result = (Size)Marshal.PtrToStructure(unmanagedPointer, typeof(Size));

            // Unmanaged memory is not tracked by the garbage collector and must be freed
            // explicitly.
            Marshal.FreeHGlobal(unmanagedPointer);
            return result;
        }
        /// <summary>
        /// Create a font object and return its handle
        /// </summary>
        public static IntPtr CreateFont(
            int height,
            int width,
            int escapement,
            int orientation,
            FontWeight weight,
            bool italic,
            bool underline,
            bool strikeout,
            FontCharSet charSet,
            FontOutPrecision outPrecision,
            FontClipPrecision clipPrecision,
            FontQuality quality,
            FontPitch pitchAndFamily,
            string fontFaceName)
        {
            // The returned handle is owned by the caller and must be released with DeleteObject.
            // It is zero when GDI cannot create the font.
            IntPtr hDC = IntPtr.Zero;
            IntPtr lpLogFont = IntPtr.Zero;
            try
            {
                // Convert.ToByte throws OverflowException for enum values outside 0 to 255.
                // Booleans become 1 or 0.
                var font = new LOGFONT
                {
                    Height = height,
                    Width = width,
                    Escapement = escapement,
                    Orientation = escapement,
                    Weight = (int)weight,
                    Italic = Convert.ToByte(italic),
                    Underline = Convert.ToByte(underline),
                    StrikeOut = Convert.ToByte(strikeout),
                    CharSet = Convert.ToByte(charSet),
                    OutPrecision = Convert.ToByte(outPrecision),
                    ClipPrecision = Convert.ToByte(clipPrecision),
                    Quality = Convert.ToByte(quality),
                    PitchAndFamily = Convert.ToByte(pitchAndFamily),
                    FaceName = fontFaceName
                };
                lpLogFont = Marshal.AllocHGlobal(Marshal.SizeOf(font));
                Marshal.StructureToPtr(font, lpLogFont, true);
                hDC = CreateFontIndirect(lpLogFont);
            }
            finally
            {
                // The buffer is freed whether or not font creation succeeded, because GDI does not
                // keep the pointer.
                if (lpLogFont != IntPtr.Zero)
                    Marshal.FreeHGlobal(lpLogFont);
            }
            return hDC;
        }
    }
}
