namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// A list of Style settings that can be included in the StyleStream
    /// </summary>
    [System.Flags]
    internal enum FormatStyleFlags : long
    {
        /// <summary>
        /// Indicates this style stream contains a header fill
        /// </summary>
        ContainsHeaderFillInfo = 0x0001,
        /// <summary>
        /// Indicates this style stream contains a body fill
        /// </summary>
        ContainsFillInfo = 0x0002,
        /// <summary>
        /// Indicates this style stream contains a border color
        /// </summary>
        ContainsLineInfo = 0x0004,
        /// <summary>
        /// Indicates this style stream contains a border thickness
        /// </summary>
        ContainsLineThicknessInfo = 0x0008,
        /// <summary>
        /// Indicates this style stream contains a text color
        /// </summary>
        ContainsTextColorInfo = 0x0010,
        /// <summary>
        /// Indicates this style stream contains font info
        /// </summary>
        ContainsFontInfo = 0x0020,

        /// <summary>
        /// Indicates this style stream should have its font made Bold
        /// </summary>
        IsBold = 0x0040,
        /// <summary>
        /// Indicates this style stream should have its font made Italic
        /// </summary>
        IsItalic = 0x0080,
        /// <summary>
        /// Indicates this style stream should have its font made Underlined
        /// </summary>
        IsUnderline = 0x0100,
        /// <summary>
        /// Indicates this style stream should have its font made Strikethrough
        /// </summary>
        IsStrikethrough = 0x0200,

        /// <summary>
        /// Indicates this style stream contains a font family
        /// </summary>
        ContainsFontFamilyInfo = 0x0400,
        /// <summary>
        /// Indicates this style stream contains a font size
        /// </summary>
        ContainsFontSizeInfo = 0x0800,
        /// <summary>
        /// Indicates this style stream contains a font style
        /// </summary>
        ContainsFontStyleInfo = 0x1000
    }

    /// <summary>
    /// The display modes of a layout item
    /// </summary>
    internal enum LayoutDisplayMode
    {
        /// <summary>
        /// Normal mode dictates that the object is drawn normally.
        /// </summary>
        Normal = 0,
        
        /// <summary>
        /// Disabled mode dictates that the object appears dithered (i.e. disabled)
        /// </summary>
        Disabled = 1,

        /// <summary>
        /// Hidden mode dictates that the object should not be drawn at all
        /// </summary>
        Hidden = 2
    }

    /// <summary>
    /// The display modes the connectors attach to their objects.
    /// </summary>
    internal enum ConnectorSide
    {
        /// <summary>
        /// Let the graphical layout control which side to attach at
        /// </summary>
        Automatic = 0,

        /// <summary>
        /// Force the connector to attach at the left
        /// </summary>
        Left = 1,
        /// <summary>
        /// Force the connector to attach at the top
        /// </summary>
        Top = 2,
        /// <summary>
        /// Force the connector to attach at the right
        /// </summary>
        Right = 3,
        /// <summary>
        /// Force the connector to attach at the bottom
        /// </summary>
        Bottom = 4,

        /// <summary>
        /// Side is not set
        /// </summary>
        Unknown = -1
    }

    /// <summary>
    /// A list of shape types that have special support.
    /// </summary>
    internal enum ShapeTypes
    {
        /// <summary>
        /// The WF pool shape.
        /// </summary>
        Pool = 0

    }


    /// <summary>
    /// The different fill types that may be used for shape fills.
    /// </summary>
    internal enum FormatStyleFillType
    {
        /// <summary>
        /// Solid fill type, use the FillColor.
        /// </summary>
        Solid = 0,
        /// <summary>
        /// Linear fill type between two colours.  Uses FillColor and LinearGradientEndColor
        /// </summary>
        Linear2Color = 1,
        /// <summary>
        /// Linear fill type between three colors.
        /// </summary>
        Linear3Color = 2,
        /// <summary>
        /// This Fill Type is not set.  Will use the default
        /// </summary>
        NotSet = 3
    }
}
