using System;
using System.Drawing.Drawing2D;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Antialiasing modes offered for rendering.
    /// </summary>
    public enum AliasType
    {
        None,
        PreserveBlack,
        ScaleToGray,
        ScaleToColor,
        All,
        Alias32,
        AliasBilevel,
    }

    /// <summary>
    /// Arc direction.
    /// </summary>
    public enum ArcDirection
    {
        /// <summary>Arc direction Counter Clockwise.</summary>
        AD_COUNTERCLOCKWISE = 1,
        /// <summary>Arc direction Clockwise.</summary>
        AD_CLOCKWISE = 2,
    }

    /// <summary>Available bit depths.</summary>
    public enum BitDepth
    {
        /// <summary>None.</summary>
        None = 0,
        /// <summary>One bit per pixel.</summary>
        OneBitPerPixel = 1,
        ONEBPP = OneBitPerPixel,
        /// <summary>Four bits per pixel.</summary>
        FourBitsPerPixel = 4,
        /// <summary>Eight bits per pixel.</summary>
        EightBitsPerPixel = 8,
        /// <summary>Sixteen bits per pixel.</summary>
        SixteenBitsPerPixel = 16, // 0x00000010
        /// <summary>Twenty four bits per pixel.</summary>
        TwentyFourBitsPerPixel = 24, // 0x00000018
        /// <summary>Thirty two bits per pixel.</summary>
        ThirtyTwoBitsPerPixel = 32, // 0x00000020
        BW = 33,
        ColorTrue = 34,
        Gray256 = 35,
    }

    /// <summary>
    /// Bit depth reduction options using the RedimPalette method.
    /// </summary>
    public enum BitDepthReduction
    {
        /// <summary>None; not available.</summary>
        None = 0,
        /// <summary>One bit per pixel.</summary>
        OneBitPerPixel = 1, 
        /// <summary>Four bits per pixel.</summary>
        FourBitsPerPixel = 4,
        /// <summary>Eight bits per pixel.</summary>
        EightBitsPerPixel = 8,
    }

    /// <summary>A set of flags for controlling the formatting of DrawText.</summary>
    [Flags]
    public enum DTTextFormat
    {
        DT_BOTTOM = 8,
        /// <summary>
        /// With DT_CALCRECT set, DrawText only measures the text and adjusts the rectangle. Nothing
        /// is drawn.
        /// </summary>
        DT_CALCRECT = 1024, // 0x00000400
        DT_CENTER = 1,
        DT_EDITCONTROL = 8192, // 0x00002000
        DT_END_ELLIPSIS = 32768, // 0x00008000
        DT_EXPANDTABS = 64, // 0x00000040
        DT_EXTERNALLEADING = 512, // 0x00000200
        DT_HIDEPREFIX = 1048576, // 0x00100000
        DT_INTERNAL = 4096, // 0x00001000
        /// <summary>
        /// DT_LEFT and DT_TOP are both zero, so they are the defaults and testing for them as flags
        /// always fails.
        /// </summary>
        DT_LEFT = 0,
        DT_MODIFYSTRING = 65536, // 0x00010000
        DT_NOCLIP = 256, // 0x00000100
        DT_NOFULLWIDTHCHARBREAK = 524288, // 0x00080000
        DT_NOPREFIX = 2048, // 0x00000800
        DT_PATH_ELLIPSIS = 16384, // 0x00004000
        DT_PREFIXONLY = 2097152, // 0x00200000
        DT_RIGHT = 2,
        DT_RTLREADING = 131072, // 0x00020000
        DT_SINGLELINE = 32, // 0x00000020
        DT_TABSTOP = 128, // 0x00000080
        DT_TOP = 0,
        DT_VCENTER = 4,
        DT_WORDBREAK = 16, // 0x00000010
        DT_WORD_ELLIPSIS = 262144, // 0x00040000
        DT_AUTO_DETECT = 1073741824, // 0x40000000
        // The same flags under the names the statement drawing code uses.
        Top = DT_TOP,
        Left = DT_LEFT,
        Center = DT_CENTER,
        Bottom = DT_BOTTOM,
        WordBreak = DT_WORDBREAK,
        SingleLine = DT_SINGLELINE,
        NoClip = DT_NOCLIP,
        CalcRect = DT_CALCRECT,
        NoPrefix = DT_NOPREFIX,
    }
}
