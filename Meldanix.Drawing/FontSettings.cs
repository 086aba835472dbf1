using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Meldanix.Drawing {

    /// <summary>
    /// FontSettings encapsulates color and optionally size of text within a GemText object
    /// In addition to let the user set the font of the text; face and size we also provide text
    /// attributes in this class, these are bold, italic, underline and strikeout
    /// <seealso cref="GemString"/>
    /// </summary>
    public class FontSettings
    {
        private const int FIXED_PITCH = 1;
        private const int VARIABLE_PITCH = 0x02;
        private const int DEFAULT_TEXT_DPI = 96;

        /// <summary>
        ///Font Weight is the thickness of the stem of the font's characters
        /// Without naming odd values <c>FontWeight</c> come in 100 unit fractions from 100 to 1000
        /// Enum Name            FontWeight Value
        /// Thin	                0x064	 100
        /// ExtraLight	0x0C8	 200
        /// Light	                0x12C	 300
        /// Normal	        0x190	 400
        /// Medium	        0x1F4	 500
        /// SemiBold         0x258    600
        /// Bold	        0x2BC	 700
        /// ExtraBold	0x320	 800
        /// Heavy	        0x384	 900
        /// </summary>
        /// <value>
        /// FontWeight as defaulted in the FontWeight enum.
        /// </value>
        public FontWeight Weight { get; set; }

        /// <summary>
        /// FontQuality is the quality of the font on the Canvas
        /// Relative quality is not McKoy quality so if you change Up/Down font quality the font on the screen will change
        /// but a change to the GemSetting Quality setting will have no effect.
        /// <c>FontQuality</c> are:
        /// Enum Name	        FontQuality Value
        /// DEFAULT_QUALITY          0x0
        /// DRAFT_QUALITY	        0x1
        /// PROOF_QUALITY	        0x2
        /// NONANTIALIASED_QUALITY	0x3
        /// ANTIALIASED_QUALITY	0x4
        /// CLEARTYPE_QUALITY	0x5
        /// CLEARTYPE_NATURAL_QUALITY	0x6
        /// Default	DEFAULT_QUALITY	0x0
        ///
        /// </summary>
        /// <value>
        /// FontQuality as defaulted in the FontQuality enum.
        /// </value>
        /// <seealso cref="FontQuality"/>
        public FontQuality Quality { get; set; }

        /// <summary>
        /// Font Orientation is the angle of font in tenth of a degree, Orientation = 450 is 45 degrees
        /// </summary>
        /// <value>
        /// The angle of the font.
        /// </value>
        public byte Orientation { get; set; }

        /// <summary>
        /// Character Set is numerous different fonts
        /// </summary>
        /// <value>
        /// <c>Font Charset</c>
        /// </value>
        public byte Charset { get; set; }

        public byte OutPrecision { get; set; }

        public byte ClipPrecision { get; set; }

        public byte PitchAndFamily { get; set; }

        /// <summary>
        /// The <c>Font FaceName</c> is the name of a font, ie Arial, Times New Roman, our default is Arial
        /// </summary>
        /// <value>
        /// Variable-width sans serif font.
        /// </value>
        public string FaceName { get; set; }

        /// <summary>
        /// Gets or sets the name of this font.
        /// </summary>
        /// <value>
        /// The name of this font.
        /// </value>
        public string Name { get; set; }
        /// <summary>
        /// FontHeight is specified in pixels
        /// </summary>
        /// <value>
        /// The font height.
        /// </value>
        public long Height { get; set; }

        /// <summary>
        /// The width, in logical units, of the font's character cell or 0
        /// </summary>
        /// <value>
        /// The width of the font.
        /// </value>
        public long Width { get; set; }

        /// <summary>
        /// The angle, in tenths of degrees, between the escapement vector and the x-axis of the device
        /// </summary>
        /// <value>
        /// The escapement.
        /// </value>
        public long Escapement { get; set; }
        public long SpacingType { get; set; }
        public long InterlineSpacing { get; set; }

        /// <summary>
        /// Font Color
        /// </summary>
        /// <value>The color of the font.</value>
        public long Color { get; set; }

        /// <summary>
        ///  Gets or sets the unique identifier for this font.
        /// </summary>
        /// <value>The identifier.</value>
        public long ID { get; set; }

        /// <summary>
        /// Determines if italics are set for this font
        /// </summary>
        /// <value>
        /// If this flag is set to true, the text will be italics
        /// </value>
        public bool Italics { get; set; }

        /// <summary>
        /// Determines if the underline flag is set
        /// </summary>
        /// <value>
        /// If this flag is set to true, the text will be underlined
        /// </value>
        public bool Underline { get; set; }

        /// <summary>
        /// Determines if the strikeout flag is set
        /// </summary>
        /// <value>
        /// If this flag is set to true, the text will be striked out
        /// </value>
        public bool Strikeout { get; set; }

        /// <summary>
        /// Gets the font size used for stroke text.
        /// The font size is represented using only the height property.
        /// <seealso cref="Height"/>
        /// </summary>
        /// <value>The size of the font.</value>
        [JsonIgnore]
        public Size DefaultFontSizeForText { get { return GetFontSizeForDPI(DEFAULT_TEXT_DPI); } }

        /// <summary>
        /// The returned HFONT belongs to the caller, who must release it with DeleteObject. A null
        /// fontSetting falls back to the stock ANSI fixed font's LOGFONT. Throws GDIException when
        /// CreateFontIndirect returns null.
        /// </summary>
        public static IntPtr GenerateHFont(FontSettings fontSetting, IntPtr deviceContext, long dpi, bool forceFixedPitch)
        {
            var fontHandle = convertFontSettingToLogFont(fontSetting, forceFixedPitch);
            // Scaling must run after conversion because it rewrites the LOGFONT height and width
            // in place.
            scaleSize(ref fontHandle, dpi, deviceContext);

            IntPtr logFontPtr = IntPtr.Zero;
            try
            {
                logFontPtr = Marshal.AllocHGlobal(Marshal.SizeOf(fontHandle));
                // The LOGFONT is marshalled to unmanaged memory because CreateFontIndirect takes a
                // pointer here. The buffer is freed in finally, which is fine because GDI has
                // already read it by then.
                Marshal.StructureToPtr(fontHandle, logFontPtr, true);
                var fontPtr = GDI32.CreateFontIndirect(logFontPtr);
                if (fontPtr == IntPtr.Zero)
                    throw new GDIException("Unable to create font: " + fontHandle.FaceName);
                return fontPtr;

            }
            finally
            {
                if (logFontPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(logFontPtr);
                    logFontPtr = IntPtr.Zero;
                }
            }
        }
        /// <summary>
        /// Height is treated as points and becomes a negative pixel height, which requests
        /// character height rather than cell height. For example, 12 at 96 dpi gives -(12*96/72) =
        /// -16.
        /// </summary>
        static void scaleSize(ref LOGFONT logFont, long dpi, IntPtr deviceContext)
        {
            // GetDeviceCaps index 88 is LOGPIXELSX, the horizontal logical dpi of the device
            // context.
            int systemDPI = GDI32.GetDeviceCaps(deviceContext, 88); // 88 = logical pixels per inch, X-axis 

            logFont.Height = -(int)Math.Round(Math.Abs(logFont.Height) * dpi / 72d, MidpointRounding.AwayFromZero);
            // The ratio is truncated to an integer before it multiplies. At 96 dpi on a 120 dpi
            // device the factor is 0, so width becomes 0, which lets GDI choose the width. At 192
            // over 96 the factor is 2.
            logFont.Width *= (int)((double)dpi / systemDPI);
        }
        /// <summary>
        /// Get the font size used for stroking the text string for the passed in dpi.
        /// </summary>
        /// <param name="dpi"></param>
        /// <returns>Size</returns>
        public Size GetFontSizeForDPI(long dpi)
        {
            // This is a memory DC compatible with the screen. It is used only to select the font
            // and measure text, and it is deleted at the end.
            IntPtr muhDC = GDI32.CreateCompatibleDC(IntPtr.Zero);
            IntPtr fontPtr = IntPtr.Zero;
            Size size;
            // Fixed pitch is always forced, so the width of "A" stands in for every character's
            // width.
            LOGFONT fontHandle = convertFontSettingToLogFont(this, true);
            scaleSize(ref fontHandle, dpi, muhDC);

            IntPtr logFontPtr = IntPtr.Zero;
            try
            {
                logFontPtr = Marshal.AllocHGlobal(Marshal.SizeOf(fontHandle));
                Marshal.StructureToPtr(fontHandle, logFontPtr, true);
                var newFontPtr = GDI32.CreateFontIndirect(logFontPtr);
                if (newFontPtr == IntPtr.Zero)
                    throw new GDIException("Unable to create font: " + fontHandle.FaceName);
                fontPtr = newFontPtr;
            }
            finally
            {
                if (logFontPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(logFontPtr);
                    logFontPtr = IntPtr.Zero;
                }
            }


            // The value returned here is the DC's original font, and it is restored before
            // deletion. A font still selected into a DC should not be deleted.
            IntPtr previousFontPtr = GDI32.SelectObject(muhDC, fontPtr);
            IntPtr oldFont = fontPtr;
            var tmpFontPtr = GDI32.SelectObject(muhDC, oldFont);

            if (tmpFontPtr != IntPtr.Zero && tmpFontPtr != fontPtr)
            {
                GDI32.DeleteObject(tmpFontPtr);
                tmpFontPtr = IntPtr.Zero;
            }
            fontPtr = oldFont;
            IntPtr sizePtr = IntPtr.Zero;
            try
            {
                sizePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SIZE)));
                // Only the single character "A" is measured. The result is one character cell, not
                // the extent of a whole string.
                bool ret = GDI32.GetTextExtentPoint32(muhDC, "A", 1, sizePtr);
                if (!ret)
                    throw new GDIException("Unable to obtain text size.");
                // The SIZE read back from unmanaged memory is cast to System.Drawing.Size.
                size = (Size)Marshal.PtrToStructure(sizePtr, typeof(Size));
            }
            finally
            {
                if (sizePtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(sizePtr);
                    sizePtr = IntPtr.Zero;
                }
            }

            if (fontPtr != IntPtr.Zero)
            {
                if (previousFontPtr != IntPtr.Zero && muhDC != IntPtr.Zero)
                    GDI32.SelectObject(muhDC, previousFontPtr);
                if (GDI32.DeleteObject(fontPtr))
                    fontPtr = IntPtr.Zero;
            }

            // DeleteDC runs last, after the font has been swapped out and deleted.
            if (muhDC != IntPtr.Zero && GDI32.DeleteDC(muhDC))
                muhDC = IntPtr.Zero;

            return size;
        }

        /// <summary>
        /// This is the fallback used when no FontSettings is supplied.
        /// </summary>
        static LOGFONT getLogFontForANSIFixed()
        {
            // Stock object 11 is ANSI_FIXED_FONT. Stock objects belong to the system and must not
            // be deleted, so only the LOGFONT copy is returned.
            IntPtr fontHandle = GDI32.GetStockObject(11); // 11 = ANSI fixed font

            if (fontHandle == IntPtr.Zero)
                throw new GDIException("Unable to get ANSI fixed font");

            IntPtr pointer = IntPtr.Zero;
            try
            {
                int logFontSize = Marshal.SizeOf(typeof(LOGFONT));
                pointer = Marshal.AllocHGlobal(logFontSize);
                // GetObject returns 0 on failure. On success it fills the buffer with the stock
                // font's LOGFONT.
                if (GDI32.GetObject(fontHandle, logFontSize, pointer) == 0)
                    throw new GDIException("Unable to get information about ANSI fixed font.");
                return (LOGFONT)Marshal.PtrToStructure(pointer, typeof(LOGFONT));

            }
            finally
            {
                if (pointer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pointer);
                    pointer = IntPtr.Zero;
                }
            }
        }

        private static LOGFONT convertFontSettingToLogFont(FontSettings fontSettings, bool forceFixedPitch)
        {
            if (fontSettings == null)
                return getLogFontForANSIFixed();
            var returnVal = new LOGFONT();
            // Values of type long are narrowed to int without a check. Values outside the Int32
            // range wrap silently.
            returnVal.Height = (int)fontSettings.Height;
            returnVal.Width = (int)fontSettings.Width;
            returnVal.Escapement = (int)fontSettings.Escapement;
            returnVal.Orientation = fontSettings.Orientation;
            returnVal.Weight = (int)fontSettings.Weight;
            returnVal.Italic = Convert.ToByte(fontSettings.Italics);
            returnVal.Underline = Convert.ToByte(fontSettings.Underline);
            returnVal.StrikeOut = Convert.ToByte(fontSettings.Strikeout);
            returnVal.CharSet = fontSettings.Charset;
            returnVal.OutPrecision = fontSettings.OutPrecision;
            returnVal.ClipPrecision = fontSettings.ClipPrecision;
            returnVal.Quality = (byte)fontSettings.Quality;
            returnVal.FaceName = fontSettings.FaceName;
            returnVal.PitchAndFamily = fontSettings.PitchAndFamily;

            // Fixed pitch is forced only when the setting is not already fixed pitch. The face
            // name is cleared so GDI picks a fixed-pitch face from the pitch bits instead of
            // honouring a proportional face. The variable-pitch bit is cleared so the two bits
            // never conflict.
            if (((fontSettings.PitchAndFamily & FIXED_PITCH) == FIXED_PITCH) == false && forceFixedPitch == true)
            {
                returnVal.FaceName = String.Empty;
                returnVal.PitchAndFamily = (byte)((fontSettings.PitchAndFamily | FIXED_PITCH) & ~VARIABLE_PITCH);

            }
            else
            {
                returnVal.PitchAndFamily = fontSettings.PitchAndFamily;
            }
            return returnVal;
        }

        /// <summary>
        /// Equality is by ID alone. Two settings with different faces but the same ID compare
        /// equal, and they also hash alike in the override below.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            FontSettings other = obj as FontSettings;
            if (other == null) { return false; }

            return this.ID == other.ID;
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
    }
}
