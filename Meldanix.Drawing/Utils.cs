using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
namespace Meldanix.Drawing
{
    /// <summary>
    /// Contains utility methods related to drawing.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Shared by every drawing method, so each one returns the result of its own last GDI call,
        /// or whatever an earlier call left here if that drawing step was skipped. Concurrent
        /// callers overwrite each other's value.
        /// </summary>
        private static int returnval;

        /// <summary>Initializes the <see cref="T:Meldanix.Drawing.Utils" /> class.</summary>
        static Utils()
        {
            // All three palettes are 256 entries long so they can fill a full 8-bit colour table.
            // Entries past the ones set below stay zero, which is black.
            Utils.FourBPPGrayScalePalette = new RGBQUAD[256];
            Utils.EightBPPGrayScalePalette = new RGBQUAD[256];
            Utils.BlackAndWhitePalette = new RGBQUAD[256];
            returnval = 0;
            // Only entries 0 and 1 are set. Index 0 is black and index 1 is white (1 * 255 gives
            // 255 on each channel).
            for (int index = 0; index <= 1; ++index)
            {
                Utils.BlackAndWhitePalette[index].Red = (byte)((uint)index * byte.MaxValue);
                Utils.BlackAndWhitePalette[index].Green = (byte)((uint)index * byte.MaxValue);
                Utils.BlackAndWhitePalette[index].Blue = (byte)((uint)index * byte.MaxValue);
                Utils.BlackAndWhitePalette[index].Reserved = (byte)0;
            }
            // Sixteen grey steps spaced 16 apart, from 0 up to 240. Index 15 gives 15 * 16 = 240,
            // so pure white is never reached.
            for (int index = 0; index < 16; ++index)
            {
                Utils.FourBPPGrayScalePalette[index].Red = (byte)(index * 16);
                Utils.FourBPPGrayScalePalette[index].Green = (byte)(index * 16);
                Utils.FourBPPGrayScalePalette[index].Blue = (byte)(index * 16);
                Utils.FourBPPGrayScalePalette[index].Reserved = (byte)0;
            }
            // A linear ramp where entry n has n on every channel, giving 0 (black) through 255
            // (white).
            for (int index = 0; index < 256; ++index)
            {
                Utils.EightBPPGrayScalePalette[index].Red = (byte)index;
                Utils.EightBPPGrayScalePalette[index].Green = (byte)index;
                Utils.EightBPPGrayScalePalette[index].Blue = (byte)index;
                Utils.EightBPPGrayScalePalette[index].Reserved = (byte)0;
            }
        }

        internal static RGBQUAD[] FourBPPGrayScalePalette { get; }

        internal static RGBQUAD[] EightBPPGrayScalePalette { get; }

        internal static RGBQUAD[] BlackAndWhitePalette { get; }

        /// <summary>
        /// Attempt to cast <see cref="T:Meldanix.Drawing.IImage" /> to a <see cref="T:System.Drawing.Image" />.
        /// </summary>
        /// <param name="image">Object to cast.</param>
        /// <returns>The <paramref name="image" /> object cast as <see cref="T:System.Drawing.Image" />.</returns>
        /// <exception cref="T:System.ArgumentException">If can't cast to Image.</exception>
        internal static Image CastToImage(this IImage image)
        {
            // Only an IImage that is also a System.Drawing.Image passes. A null image fails the
            // type test and throws ArgumentException rather than returning null.
            if (!(image is Image))
                throw new ArgumentException("Invalid type specified. The parameter must be an image.", "CastToImage");
            return image as Image;
        }

        /// <summary>Draw on the DC.</summary>
        /// <param name="hdc">The hdc.</param>
        /// <param name="penStyle">The pen style.</param>
        /// <param name="penWidth">Width of the pen.</param>
        /// <param name="penColor">Color of the pen.</param>
        /// <param name="rectLine">The rectangle surrounding the line.</param>
        /// <returns>The OS return value, 1 if successful and 0 to indicate failure.</returns>
        public static int DrawLine(
          IntPtr hdc,
          int penStyle,
          int penWidth,
          int penColor,
          Rectangle rectLine)
        {
            IntPtr gdiObject = IntPtr.Zero;
            Guard.VerifyArgumentNotZero(hdc.ToInt64(), nameof(hdc));
            // The style is reinterpreted as unsigned, so a negative style becomes a large value
            // and takes the ExtCreatePen path below.
            uint penStyleAsUInt = (uint)penStyle;
            try
            {
                // Styles above 8 go through ExtCreatePen with a solid brush, and 0 through 8 go to
                // plain CreatePen. Either way the pen is deleted in the finally block.
                gdiObject = penStyleAsUInt > 8U ? Utils.createPen((long)penStyleAsUInt, (uint)penColor, (uint)penWidth) : GDI32.CreatePen(penStyle, penWidth, (uint)penColor);
                // Forces copy-pen mixing for the line. The previous mix mode is not saved or
                // restored, so the DC keeps it after this call.
                GDI32.SetROP2(hdc, 13);
                if (gdiObject != IntPtr.Zero)
                {
                    IntPtr previousObject = GDI32.SelectObject(hdc, gdiObject);
                    // Only the LineTo result survives in returnval. A failed MoveToEx is
                    // overwritten.
                    Utils.returnval = GDI32.MoveToEx(hdc, rectLine.Left, rectLine.Top, IntPtr.Zero) ? 1 : 0;
                    Utils.returnval = GDI32.LineTo(hdc, rectLine.Right, rectLine.Bottom) ? 1 : 0;
                    // The previous pen must be reselected before the finally block deletes this
                    // one, because a GDI object should not be deleted while it is selected into a
                    // DC.
                    GDI32.SelectObject(hdc, previousObject);
                }
            }
            finally
            {
                if (gdiObject != IntPtr.Zero)
                    GDI32.DeleteObject(gdiObject);
            }
            return Utils.returnval;
        }

        /// <summary>Draws the ellipse.</summary>
        /// <param name="hdc">The hdc.</param>
        /// <param name="penStyle">The pen style.</param>
        /// <param name="penWidth">Width of the pen.</param>
        /// <param name="penColor">Color of the pen.</param>
        /// <param name="rectEllipse">The rectangle surrounding the ellipse.</param>
        /// <returns>The OS return value, 1 if successful and 0 to indicate failure.</returns>
        public static int DrawEllipse(
          IntPtr hdc,
          int penStyle,
          int penWidth,
          int penColor,
          Rectangle rectEllipse)
        {
            IntPtr gdiObject = IntPtr.Zero;
            Guard.VerifyArgumentNotZero(hdc.ToInt64(), nameof(hdc));
            try
            {
                // Reordering the corners gives Ellipse a left/top that is never greater than its
                // right/bottom.
                Utils.Normalize(ref rectEllipse);
                int rop = GDI32.SetBkMode(hdc, 1);
                // Selects the stock object so the ellipse interior is not painted and only the
                // outline appears. The earlier object is kept so it can be put back.
                IntPtr stockObject = GDI32.SelectObject(hdc, GDI32.GetStockObject(5));
                gdiObject = GDI32.CreatePen(penStyle, penWidth, (uint)penColor);
                if (gdiObject != IntPtr.Zero)
                {
                    IntPtr previousPen = GDI32.SelectObject(hdc, gdiObject);
                    Utils.returnval = GDI32.Ellipse(hdc, rectEllipse.Left, rectEllipse.Top, rectEllipse.Right, rectEllipse.Bottom) ? 1 : 0;
                    GDI32.SelectObject(hdc, previousPen);
                    // The background mode and the earlier object are restored only when the pen
                    // was created. If CreatePen fails, the DC keeps the transparent mode and the
                    // stock object.
                    GDI32.SetBkMode(hdc, rop);
                    GDI32.SelectObject(hdc, stockObject);
                }
            }
            finally
            {
                if (gdiObject != IntPtr.Zero)
                    GDI32.DeleteObject(gdiObject);
            }
            return Utils.returnval;
        }

        /// <summary>Draws the arrow.</summary>
        /// <param name="hdc">The hdc.</param>
        /// <param name="penStyle">The pen style.</param>
        /// <param name="penWidth">Width of the pen.</param>
        /// <param name="penColor">Color of the pen.</param>
        /// <param name="rectArrow">The rectangle surrounding the arrow.</param>
        /// <param name="backwards">Draw the arrow backward.</param>
        /// <returns>The OS return value, 1 if successful and 0 to indicate failure.</returns>
        public static int DrawArrow(
          IntPtr hdc,
          int penStyle,
          int penWidth,
          int penColor,
          Rectangle rectArrow,
          bool backwards = false)
        {
            IntPtr gdiObject = IntPtr.Zero;
            IntPtr gdiObject1 = IntPtr.Zero;
            Guard.VerifyArgumentNotZero(hdc.ToInt64(), nameof(hdc));
            try
            {
                // The brush fills the arrowhead triangle in the same colour as the pen.
                gdiObject1 = GDI32.CreateSolidBrush((uint)penColor);
                IntPtr previousBrush = GDI32.SelectObject(hdc, gdiObject1);
                int previousMixMode = GDI32.SetROP2(hdc, 13);
                gdiObject = GDI32.CreatePen(penStyle, penWidth, (uint)penColor);
                if (gdiObject != IntPtr.Zero)
                {
                    IntPtr previousPen = GDI32.SelectObject(hdc, gdiObject);
                    Utils.returnval = GDI32.MoveToEx(hdc, rectArrow.Left, rectArrow.Top, IntPtr.Zero) ? 1 : 0;
                    Utils.returnval = GDI32.LineTo(hdc, rectArrow.Right, rectArrow.Bottom) ? 1 : 0;
                    POINT[] lpPoints = new POINT[3];
                    POINT point1 = new POINT(rectArrow.Left, rectArrow.Top);
                    POINT point2 = new POINT(rectArrow.Right, rectArrow.Bottom);
                    // When backwards is set the start and end points are swapped, so the head is
                    // drawn at the rectangle's top-left corner instead of its bottom-right.
                    if (backwards)
                    {
                        POINT point3 = point1;
                        point1 = point2;
                        point2 = point3;
                    }
                    // The head is 36 units long from its tip to its base, with the base reaching 9
                    // units to each side of the shaft, which makes it 18 wide. The squared values
                    // are used in the sloped case.
                    double headLength = 36.0;
                    double headHalfWidth = 9.0;
                    double headLengthSquared = headLength * headLength;
                    double headHalfWidthSquared = headHalfWidth * headHalfWidth;
                    float corner1Y = 0.0f;
                    float corner2Y = 0.0f;
                    float corner1X = 0.0f;
                    float corner2X = 0.0f;
                    float perpendicularIntercept = 0.0f;
                    // A horizontal shaft gets separate handling, because its perpendicular would
                    // be vertical with an infinite slope.
                    if (point1.Y == point2.Y)
                    {
                        // The sign of the length makes the base sit behind the tip. For example, a
                        // tip at (100,50) reached from the left gives a base at x = 64 and corners
                        // at y = 41 and y = 59.
                        if (point1.X > point2.X)
                            headLength = -headLength;
                        corner1Y = (float)((double)point2.Y - headHalfWidth);
                        corner2Y = (float)((double)point2.Y + headHalfWidth);
                        corner1X = (float)((double)point2.X - headLength);
                        corner2X = (float)((double)point2.X - headLength);
                    }
                    else if (point1.X == point2.X)
                    {
                        // The same steps for a vertical shaft, where a slope would mean dividing
                        // by zero.
                        if (point1.Y > point2.Y)
                            headLength = -headLength;
                        corner1X = (float)((double)point2.X - headHalfWidth);
                        corner2X = (float)((double)point2.X + headHalfWidth);
                        corner1Y = (float)((double)point2.Y - headLength);
                        corner2Y = (float)((double)point2.Y - headLength);
                    }
                    else
                    {
                        // General case. Here m is the shaft slope and the base centre lies 36
                        // units back along the shaft, at dx = 36 / sqrt(m² + 1). For m = 1 that
                        // gives dx ≈ 25.5.
                        float shaftSlope = (float)((double)point1.Y - (double)point2.Y) / (float)((double)point1.X - (double)point2.X);
                        float shaftIntercept = point1.Y - shaftSlope * point1.X;
                        float baseOffsetX = (float)Math.Sqrt(headLengthSquared / ((double)shaftSlope * (double)shaftSlope + 1.0));
                        float x = point2.X - (float)point1.X >= 0.0 ? point2.X - baseOffsetX : point2.X + baseOffsetX;
                        float baseCentreY = x * shaftSlope + shaftIntercept;
                        // Each base corner lies 9 units from the base centre along the
                        // perpendicular, whose slope is -1/m. Its x offset is sqrt(81 / (1/m² +
                        // 1)), which is about 6.4 for m = 1.
                        corner1X = -(float)Math.Sqrt(headHalfWidthSquared / (1.0 / ((double)shaftSlope * (double)shaftSlope) + 1.0)) + x;
                        corner2X = (float)Math.Sqrt(headHalfWidthSquared / (1.0 / ((double)shaftSlope * (double)shaftSlope) + 1.0)) + x;
                        perpendicularIntercept = baseCentreY + 1f / shaftSlope * x;
                        corner1Y = (float)-(double)corner1X * (1f / shaftSlope) + perpendicularIntercept;
                        corner2Y = (float)-(double)corner2X * (1f / shaftSlope) + perpendicularIntercept;
                    }
                    lpPoints[0] = point2;
                    // Corners are truncated to whole device units, so small heads can come out
                    // slightly uneven.
                    lpPoints[1] = new POINT((int)corner1X, (int)corner1Y);
                    lpPoints[2] = new POINT((int)corner2X, (int)corner2Y);
                    GDI32.Polygon(hdc, lpPoints, 3);
                    // These lines change only the method's local copy of the rectangle; the caller
                    // never sees it.
                    rectArrow.Height = 0;
                    rectArrow.Width = 0;
                    GDI32.SelectObject(hdc, previousPen);
                    GDI32.SetROP2(hdc, previousMixMode);
                    GDI32.SelectObject(hdc, previousBrush);
                }
            }
            finally
            {
                if (gdiObject != IntPtr.Zero)
                    GDI32.DeleteObject(gdiObject);
                if (gdiObject1 != IntPtr.Zero)
                    GDI32.DeleteObject(gdiObject1);
            }
            return Utils.returnval;
        }

        /// <summary>Draws the highlight.</summary>
        /// <param name="hdc">The hdc.</param>
        /// <param name="highlightColor">Color of the highlight.</param>
        /// <param name="rectHighlight">The rectangle surrounding the highlight.</param>
        /// <param name="rasterOpCode">The raster operation code.</param>
        /// <returns>The OS return value, 1 if successful and 0 to indicate failure.</returns>
        public static int DrawHighlight(
          IntPtr hdc,
          int highlightColor,
          Rectangle rectHighlight,
          GDIRasterOpCode rasterOpCode = GDIRasterOpCode.SrcAND)
        {
            Guard.VerifyArgumentNotZero(hdc.ToInt64(), nameof(hdc));
            IntPtr gdiObject1 = IntPtr.Zero;
            IntPtr compatibleDc = IntPtr.Zero;
            IntPtr gdiObject2 = IntPtr.Zero;
            try
            {
                // A flipped rectangle would give CreateCompatibleBitmap a negative size, so the
                // corners are normalized first.
                Utils.Normalize(ref rectHighlight);
                // The colour is painted into an off-screen bitmap and then combined with the
                // target through the raster operation. With the default SrcAND, light areas take
                // on the highlight colour and dark content stays visible.
                compatibleDc = GDI32.CreateCompatibleDC(hdc);
                int previousBkMode = GDI32.SetBkMode(compatibleDc, 2);
                uint previousBkColor = GDI32.SetBkColor(compatibleDc, (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.White));
                gdiObject2 = GDI32.CreateCompatibleBitmap(hdc, rectHighlight.Width, rectHighlight.Height);
                if (gdiObject2 != IntPtr.Zero)
                {
                    IntPtr previousBitmap = GDI32.SelectObject(compatibleDc, gdiObject2);
                    gdiObject1 = GDI32.CreateSolidBrush((uint)highlightColor);
                    RECT lpRect = RECT.FromRectangle(rectHighlight);
                    // Fills from the bitmap's own origin, because the memory bitmap starts at 0,0
                    // rather than at the highlight's position.
                    lpRect.Left = 0;
                    lpRect.Top = 0;
                    lpRect.Right = rectHighlight.Right - rectHighlight.Left;
                    lpRect.Bottom = rectHighlight.Bottom - rectHighlight.Top;
                    Utils.returnval = (int)User32.FillRect(compatibleDc, ref lpRect, gdiObject1);
                    Utils.returnval = GDI32.BitBlt(hdc, rectHighlight.Left, rectHighlight.Top, rectHighlight.Right - rectHighlight.Left, rectHighlight.Bottom - rectHighlight.Top, compatibleDc, 0, 0, (uint)rasterOpCode) ? 1 : 0;
                    GDI32.SelectObject(compatibleDc, previousBitmap);
                }
                GDI32.SetBkColor(compatibleDc, previousBkColor);
                GDI32.SetBkMode(compatibleDc, previousBkMode);
            }
            finally
            {
                // All three handles are released even when creation failed part way. DeleteObject
                // and DeleteDC just fail on a zero handle.
                GDI32.DeleteDC(compatibleDc);
                GDI32.DeleteObject(gdiObject1);
                GDI32.DeleteObject(gdiObject2);
            }
            return Utils.returnval;
        }

        /// <summary>Draws the text.</summary>
        /// <param name="hdc">The hdc.</param>
        /// <param name="textToDraw">The text to draw.</param>
        /// <param name="markupTextFontColor">Color of the text font.</param>
        /// <param name="font">The font.</param>
        /// <param name="rectText">The rectangle to draw within.</param>
        /// <param name="opaque">Draw the text opaquely.</param>
        /// <returns>The OS return value, 1 if successful and 0 to indicate failure.</returns>
        public static int DrawText(
          IntPtr hdc,
          string textToDraw,
          int markupTextFontColor,
          IntPtr font,
          Rectangle rectText,
          bool opaque)
        {
            Guard.VerifyArgumentNotZero(hdc.ToInt64(), nameof(hdc));
            try
            {
                // Normalizing before the text is measured keeps the rectangle from having a
                // negative width.
                Utils.Normalize(ref rectText);
                uint previousBkColor = 0;
                int previousBkMode = GDI32.SetBkMode(hdc, opaque ? 2 : 1);
                int rop = GDI32.SetROP2(hdc, 13);
                uint previousTextColor = GDI32.SetTextColor(hdc, (uint)markupTextFontColor);
                if (opaque)
                    previousBkColor = GDI32.SetBkColor(hdc, (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.White));
                if (font != IntPtr.Zero)
                {
                    IntPtr previousFont = GDI32.SelectObject(hdc, font);
                    RECT lpRect = RECT.FromRectangle(rectText);
                    // The first DrawTextW call only measures. DT_CALCRECT resizes lpRect to fit
                    // the word-wrapped text without drawing anything.
                    Utils.returnval = (int)User32.DrawTextW(hdc
                                                          , textToDraw
                                                          , -1
                                                          , ref lpRect
                                                          , DTTextFormat.DT_CALCRECT | DTTextFormat.DT_NOPREFIX |
                                                            DTTextFormat.DT_WORDBREAK);
                    // The second call draws into the measured rectangle. DT_NOCLIP lets the text
                    // spill past it rather than being cut off.
                    Utils.returnval = (int)User32.DrawTextW(hdc
                                                          , textToDraw
                                                          , -1
                                                          , ref lpRect
                                                          , DTTextFormat.DT_NOCLIP | DTTextFormat.DT_NOPREFIX |
                                                            DTTextFormat.DT_WORDBREAK);
                    GDI32.SelectObject(hdc, previousFont);
                }
                if (opaque)
                    GDI32.SetBkColor(hdc, previousBkColor);
                GDI32.SetTextColor(hdc, previousTextColor);
                GDI32.SetROP2(hdc, rop);
                GDI32.SetBkMode(hdc, previousBkMode);
            }
            finally
            {
                // This method always deletes the font handle it was given, even when it does not
                // draw. The caller must not use or delete that font again.
                GDI32.DeleteObject(font);
            }
            return Utils.returnval;
        }

        /// <summary>
        /// Does no drawing and only returns the shared last-result value.
        /// </summary>
        public static int DrawSolidRect()
        {
            return Utils.returnval;
        }

        /// <summary>
        /// Does no drawing and only returns the shared last-result value.
        /// </summary>
        public static int DrawRect()
        {
            return Utils.returnval;
        }

        /// <summary>
        /// Get a color from a Win32 color reference and return it as a
        /// <see cref="T:System.Drawing.Color" /> value.
        /// </summary>
        /// <remarks>
        /// By default the alpha component is opaque, passing in an alpha component of 0 results
        /// in a completely transparent color, passing in a higher value allows less of the
        /// background to show through.
        /// </remarks>
        /// <param name="asWin32Color">The <see cref="T:System.Drawing.Color" /> as a Win32 color reference.</param>
        /// <param name="alphaComponent">The color alpha component. Specifies the transparency of a color.</param>
        /// <returns>The <see cref="T:System.Drawing.Color" /> object.</returns>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/dd372260(v=vs.85).aspx">RGB Macro</seealso>
        /// <seealso cref="M:System.Drawing.Color.FromArgb(System.Int32,System.Int32,System.Int32,System.Int32)" />
        public static Color GetNetColorForWin32ColorRef(long asWin32Color, int alphaComponent = 255)
        {
            // A COLORREF keeps red in the low byte, green in the next and blue in the third. For
            // example, 0x00FF8000 gives R=0x00, G=0x80 and B=0xFF.
            return Color.FromArgb(alphaComponent, (int)((uint)asWin32Color & (uint)byte.MaxValue), (int)((uint)((int)asWin32Color & 65280) >> 8), (int)((uint)asWin32Color & 16711680U) >> 16);
        }

        /// <summary>Converts a Win32 color reference to hexadecimal.</summary>
        /// <param name="win32ColorRef">The win32 color reference.</param>
        /// <returns>
        /// The specified color reference converted to a hexadecimal string.
        /// </returns>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/dd370910.aspx">COLORREF</seealso>
        public static string ConvertColorRefToHex(long win32ColorRef)
        {
            byte[] bytes = BitConverter.GetBytes(win32ColorRef);
            // The bytes are reordered so blue is lowest, then green, red and finally 0xFF.
            // Formatting with "X" gives AARRGGBB, so the result is eight hex digits such as
            // #FF0080FF.
            return string.Format("#{0}", BitConverter.ToUInt32(new byte[4]
            {
        bytes[2],
        bytes[1],
        bytes[0],
        byte.MaxValue
            }, 0).ToString("X"));
        }

        /// <summary>Converts a hexadecimal color code to a Win32 color reference.</summary>
        /// <param name="hex">The hexadecimal code of the color.</param>
        /// <returns>The specified hexadecimal code converted to a color reference.</returns>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/dd370910.aspx">COLORREF</seealso>
        public static int ConvertHexToColorRef(string hex)
        {
            // Parsing follows ColorTranslator.FromHtml, so names such as "Red" are accepted as
            // well as #RRGGBB. Any alpha in the input is lost in the COLORREF.
            return ColorTranslator.ToWin32(ColorTranslator.FromHtml(hex));
        }

        /// <summary>Normalizes the specified rectangle.</summary>
        /// <param name="rectangle">The rectangle.</param>
        public static void Normalize(ref Rectangle rectangle)
        {
            // A rectangle whose width or height is negative is flipped to the equivalent one with
            // positive size, covering the same area.
            if (rectangle.Left > rectangle.Right)
            {
                rectangle.X = rectangle.Right;
                rectangle.Width = -rectangle.Width;
            }
            if (rectangle.Top <= rectangle.Bottom)
                return;
            rectangle.Y = rectangle.Bottom;
            rectangle.Height = -rectangle.Height;
        }

        private static string tempDirectory
        {
            get
            {
                // The ONBASETEMP variable takes priority and TEMP is the fallback. If neither is
                // set the result is null, and Path.Combine then throws.
                string directory = Environment.GetEnvironmentVariable("ONBASETEMP");
                if (string.IsNullOrEmpty(directory))
                    directory = Environment.GetEnvironmentVariable("TEMP");
                return directory;
            }
        }

        /// <summary>Generate a full temporary file name for the specified extension.</summary>
        /// <param name="extension">The file extension.</param>
        /// <returns>A full temporary file name.</returns>
        public static string GenerateFullTempFileName(string extension)
        {
            string fileExtension = extension;
            // With a null or empty extension, the file is named with "tmp" instead.
            if (string.IsNullOrEmpty(extension))
                fileExtension = "tmp";
            // A GUID base name keeps names from colliding, but the file itself is not created
            // here.
            string baseName = Guid.NewGuid().ToString();
            return Path.Combine(tempDirectory, baseName + "." + fileExtension);
        }

        private static IntPtr createPen(long penStyleAsUInt, uint penColor, uint penWidth)
        {
            LOGBRUSH lpb = new LOGBRUSH()
            {
                lbStyle = GDIBrushStyle.BS_SOLID,
                lbColor = penColor
            };
            // Passes no custom dash array, so the style value alone decides how the line is
            // dashed.
            return GDI32.ExtCreatePen((uint)penStyleAsUInt, penWidth, ref lpb, 0U, (uint[])null);
        }

        /// <summary>Check for Indexed Color Palette Interleaved.</summary>
        /// <param name="image">The image.</param>
        /// <returns>Returns true if the image is an indexed image otherwise false</returns>
        internal static bool IsIndexedImage(System.Drawing.Image image)
        {
            // Only indexed pixel formats of 8 bits or less count as indexed. Any other format
            // returns false.
            if (image.PixelFormat == System.Drawing.Imaging.PixelFormat.Indexed || image.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed || (image.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed || image.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed))
                return true;
            return false;
        }

        /// <summary>Gets the bit depth for the specified image.</summary>
        /// <param name="img">The image.</param>
        /// <returns>The bit depth of the specified image.</returns>
        public static uint GetBitDepth(System.Drawing.Image img)
        {
            // Maps each pixel format to its bits per pixel. Formats not listed, such as 32bppCmyk,
            // return 0, which callers treat as 8 or fewer.
            switch (img.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb555:
                case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555:
                case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb565:
                    return 16;
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                case System.Drawing.Imaging.PixelFormat.Indexed:
                case System.Drawing.Imaging.PixelFormat.Alpha:
                case System.Drawing.Imaging.PixelFormat.PAlpha:
                    return 8;
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                    return 1;
                case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                    return 4;
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    return 24;
                case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                    return 48;
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                    return 32;
                case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                    return 64;
                default:
                    return 0;
            }
        }

        /// <summary>Passes the specified values.</summary>
        /// <param name="r">Value for the Red color.</param>
        /// <param name="g">Value for the Green color.</param>
        /// <param name="b">Value for the Blue color.</param>
        /// <returns>An unsigned int of the RGB value in that order.</returns>
        public static uint MAKERGB(int r, int g, int b)
        {
            // Bytes are packed with r lowest, then g, then b, which is COLORREF order. For
            // example, MAKERGB(1,2,3) gives 0x00030201.
            return (uint)((r & byte.MaxValue) | (g & byte.MaxValue) << 8 | (b & byte.MaxValue) << 16);
        }

        /// <summary>
        /// Create a palette containing 256 fixed entries and a specified number of colors.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>A handle to the logical palette.</returns>
        internal static IntPtr CreateHPalette(System.Drawing.Image image)
        {
            // Returns no palette for images with no palette entries or more than 8 bits per pixel.
            if (image.Palette.Entries.Length == 0 || GetBitDepth(image) > 8U)
                return IntPtr.Zero;
            System.Drawing.Imaging.ColorPalette palette = image.Palette;
            LOGPALETTE logPalette = new LOGPALETTE();
            // The entry array has a fixed size of 256 while palNumEntries holds the true count, so
            // a palette with more than 256 entries would index past the end.
            logPalette.palPalette = new PALETTEENTRY[256];
            // 0x300 is the palette version number that GDI requires in palVersion.
            logPalette.palVersion = (short)768;
            logPalette.palNumEntries = (short)palette.Entries.Length;
            for (int index = 0; (int)index < (int)logPalette.palNumEntries; ++index)
            {
                logPalette.palPalette[index].Red = palette.Entries[index].R;
                logPalette.palPalette[index].Green = palette.Entries[index].G;
                logPalette.palPalette[index].Blue = palette.Entries[index].B;
                logPalette.palPalette[index].Flags = (byte)0;
            }
            return GDI32.CreatePalette(ref logPalette);
        }

        /// <summary>
        /// Render the image to the specified Device Context (On most systems, a printer).
        /// </summary>
        /// <param name="image">The image to render.</param>
        /// <param name="destinationDC">The printer DC.</param>
        /// <param name="xOrigin">The xOrigin of the image within the printer DC.</param>
        /// <param name="yOrigin">The yOrigin of the image within the printer DC.</param>
        /// <param name="width">The width to draw the image with.</param>
        /// <param name="height">The height to draw the image with.</param>
        /// <param name="rop">The Raster Operation type. Defaults to straight copy.</param>
        internal static void RenderToDevice(
          IImage image,
          IntPtr destinationDC,
          long xOrigin,
          long yOrigin,
          int width,
          int height,
          GDIRasterOpCode rop = GDIRasterOpCode.SrcCopy)
        {
            Guard.CheckInt32Overflow(xOrigin, nameof(xOrigin));
            Guard.CheckInt32Overflow(yOrigin, nameof(yOrigin));
            IntPtr memoryDc = IntPtr.Zero;
            IntPtr h = IntPtr.Zero;
            IntPtr previousBitmap = IntPtr.Zero;
            IntPtr handle1 = IntPtr.Zero;
            IntPtr previousMemoryPalette = IntPtr.Zero;
            IntPtr hpal = IntPtr.Zero;
            try
            {
                ImageSaveProps props = new ImageSaveProps();
                using (MemoryStream stream = image.SaveToMemoryStream(props))
                {
                    // Re-decoding from the saved stream gives a System.Drawing image that can be
                    // resized, flipped and converted to an HBITMAP.
                    System.Drawing.Image image1 = System.Drawing.Image.FromStream(stream);
                    if (image1.Width != width || image1.Height != height)
                    {
                        Bitmap bitmap = new Bitmap(image1, width, height);
                        image1.Dispose();
                        image1 = bitmap;
                    }
                    // Map mode 4 has y increasing upward. The image is flipped and its origin
                    // moved down by its height so it still appears upright and covers the same
                    // area.
                    if (GDI32.GetMapMode(destinationDC) == 4)
                    {
                        image1.RotateFlip(RotateFlipType.RotateNoneFlipY);
                        yOrigin -= height;
                    }
                    // Any Image created by FromStream or as a new Bitmap here is a Bitmap, so this
                    // cast gives a usable object.
                    using (Bitmap bitmap1 = image1 as Bitmap)
                    {
                        memoryDc = GDI32.CreateCompatibleDC(IntPtr.Zero);
                        h = bitmap1.GetHbitmap();
                        previousBitmap = GDI32.SelectObject(memoryDc, h);
                        // The image's palette is selected into both the target and memory DCs so
                        // indexed colours map the same way on each side.
                        if (GetBitDepth(image1) <= 8U)
                        {
                            handle1 = CreateHPalette(bitmap1);
                            hpal = GDI32.SelectPalette(destinationDC, handle1, false);
                            GDI32.RealizePalette(destinationDC);
                            previousMemoryPalette = GDI32.SelectPalette(memoryDc, handle1, false);
                            GDI32.RealizePalette(memoryDc);
                        }
                        GDI32.BitBlt(destinationDC, (int)xOrigin, (int)yOrigin, width, height, memoryDc, 0, 0, (uint)rop);
                        image1.Dispose();
                    }
                }
            }
            finally
            {
                // Clean-up happens in reverse order: objects are reselected before they are
                // deleted, and the memory DC is deleted last.
                if (previousBitmap != IntPtr.Zero)
                {
                    GDI32.SelectObject(memoryDc, previousBitmap);
                    previousBitmap = IntPtr.Zero;
                }
                if (handle1 != IntPtr.Zero)
                {
                    GDI32.SelectPalette(memoryDc, previousMemoryPalette, false);
                    GDI32.SelectPalette(destinationDC, hpal, false);
                    GDI32.DeleteObject(handle1);
                    handle1 = IntPtr.Zero;
                }
                if (h != IntPtr.Zero)
                {
                    GDI32.DeleteObject(h);
                    h = IntPtr.Zero;
                }
                if (memoryDc != IntPtr.Zero)
                {
                    GDI32.DeleteDC(memoryDc);
                    memoryDc = IntPtr.Zero;
                }
            }
        }

        /// <summary>Create an HBITMAP from the image.</summary>
        /// <param name="image">The image.</param>
        /// <param name="screenDC">The screen DC.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="alwaysCreateCompatible">if set to <c>true</c> will always return a Compatible
        /// bitmap, ignoring the original image's bit depth and pixel format.</param>
        /// <returns>A Handle to the DIB bitmap.</returns>
        public static IntPtr CreateHBitmap(
          IImage image,
          IntPtr screenDC,
          int width,
          int height,
          bool alwaysCreateCompatible = false)
        {
            // The temporary Image and its stream are left for the garbage collector to release.
            return Utils.CreateHBitmap(Image.FromStream(image.SaveToMemoryStream(new ImageSaveProps()))
                                     , screenDC
                                     , width
                                     , height
                                     , alwaysCreateCompatible);
        }

        /// <summary>Create an HBITMAP from the image.</summary>
        /// <param name="image">The image.</param>
        /// <param name="screenDC">The screen DC.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="alwaysCreateCompatible">if set to <c>true</c> will always return a Compatible
        /// bitmap, ignoring the original image's bit depth and pixel format.</param>
        /// <returns>A Handle to the DIB bitmap.</returns>
        public static IntPtr CreateHBitmap(
          System.Drawing.Image image,
          IntPtr screenDC,
          int width,
          int height,
          bool alwaysCreateCompatible = false)
        {
            // Non-indexed images, and any call with alwaysCreateCompatible set, get a
            // device-compatible bitmap. Only indexed images get a DIB section that carries their
            // palette.
            if (!Utils.IsIndexedImage(image) || alwaysCreateCompatible)
                return GDI32.CreateCompatibleBitmap(screenDC, width, height);
            return Utils.CreateHBitmap(screenDC
                                     , width
                                     , height
                                     , Utils.GetBitDepth(image)
                                     , (int)image.HorizontalResolution
                                     , (int)image.VerticalResolution
                                     , Utils.ImagePaletteToRGBQuad(image));
        }

        /// <summary>
        /// WARNING: This method is fragile. It is the caller's responsibility to call Image.FromFile, pass
        /// the RGBQUAD returned from ImagePaletteToRGBQuad if the image bit depth is 8 or less, and handling
        /// the correct bit depth for the image based on its original bit depth and PixelFormat.
        /// </summary>
        /// <param name="screenDC">The screen dc.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="bpp">The bits per pixel.</param>
        /// <param name="xdpi">The horizontal DPI.</param>
        /// <param name="ydpi">The vertical DPI.</param>
        /// <param name="palette">The palette.</param>
        /// <returns>
        /// A handle to the DIB bitmap.
        /// </returns>
        /// <exception cref="T:Meldanix.Drawing.GDIException">On failure</exception>
        public static IntPtr CreateHBitmap(
          IntPtr screenDC,
          int width,
          int height,
          uint bpp,
          int xdpi,
          int ydpi,
          RGBQUAD[] palette = null)
        {
            BITMAPINFO bitmapinfo = new BITMAPINFO();
            bitmapinfo.Header = new BITMAPINFOHEADER();
            bitmapinfo.Header.Size = (uint)Marshal.SizeOf<BITMAPINFOHEADER>();
            bitmapinfo.Header.Planes = (ushort)1;
            bitmapinfo.Header.BitCount = (ushort)bpp;
            bitmapinfo.Header.Width = width;
            bitmapinfo.Header.Height = height;
            bitmapinfo.Header.Compression = 0U;
            bitmapinfo.Header.SizeImage = 0U;
            // Converts dots per inch to the pixels per metre the header uses, at 39.37 inches per
            // metre. For example, 300 dpi gives 11811.
            bitmapinfo.Header.XPelsPerMeter = (int)((double)xdpi * 39.370078740157481);
            bitmapinfo.Header.YPelsPerMeter = (int)((double)ydpi * 39.370078740157481);
            bitmapinfo.Header.ClrUsed = 0U;
            bitmapinfo.Header.ClrImportant = 0U;
            // A bitmap of 8 bits per pixel or fewer cannot be created without a colour table, so
            // that case throws before any GDI call.
            if (palette == null && bpp <= 8U)
                throw new GDIException(string.Format("CreateBitmap failed. BPP = {0}, Indexed Mode Image Requires a Palette! GetLastError() = {1}", bitmapinfo.Header.BitCount, Marshal.GetLastWin32Error()));
            bitmapinfo.Colors = palette;
            IntPtr ppvBits;
            // The pixel memory returned in ppvBits is discarded. Callers write pixels through the
            // returned HBITMAP.
            IntPtr bitmapHandle = GDI32.CreateDIBSection(screenDC, ref bitmapinfo, 0U, out ppvBits, IntPtr.Zero, 0U);
            if (bitmapHandle == IntPtr.Zero)
                throw new GDIException(string.Format("CreateBitmap failed. Width = {0}, Height = {1}, nBitPlanes = {2}, BPP = {3}, GetLastError() = {4}", width, height, 1, bitmapinfo.Header.BitCount, Marshal.GetLastWin32Error()));
            return bitmapHandle;
        }

        /// <summary>Convert an image's palette to an RGBQUAD array.</summary>
        /// <param name="image">The image.</param>
        /// <returns>A RGBQUAD[] representing the Red, Green, and Blue components of the palette.</returns>
        public static RGBQUAD[] ImagePaletteToRGBQuad(System.Drawing.Image image)
        {
            // Always returns 256 entries. Slots beyond the palette's own count stay black, and a
            // palette longer than 256 entries would overflow this array.
            RGBQUAD[] rgbquadArray = new RGBQUAD[256];
            for (int index = 0; index < image.Palette.Entries.Length; ++index)
            {
                rgbquadArray[index].Red = image.Palette.Entries[index].R;
                rgbquadArray[index].Blue = image.Palette.Entries[index].B;
                rgbquadArray[index].Green = image.Palette.Entries[index].G;
                rgbquadArray[index].Reserved = (byte)0;
            }
            return rgbquadArray;
        }

        public static RGBQUAD[] ImagePaletteToRGBQuad(IImage image)
        {
            return Utils.ImagePaletteToRGBQuad(Image.FromStream(image.SaveToMemoryStream(new ImageSaveProps())));
        }
    }
}
