using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// Which parts of a life cycle chart style are set.
    /// </summary>
    [Flags]
    public enum WFGfxStyleFlags : long
    {
        Fill = 0x1,
        Fill_Header = 0x2,
        Font = 0x4,
        Font_Face = 0x8,
        Font_Size = 0x10,
        Font_Style = 0x20,
        Font_Style_Bold = 0x40,
        Font_Style_Italic = 0x80,
        Font_Style_Strikethrough = 0x100,
        Font_Style_Underline = 0x200,
        Line = 0x400,
        Line_Thickness = 0x800,
        Text = 0x1000,
    }
}
