/*
 * Describes a drawing style as read-only values that a designer can watch for changes, with
 * SetFrom as the interface's only way to alter them. The values come in groups: body fill, header
 * fill, line, line thickness, text color, font family, font size and font style. Each group has
 * its own Contains...Info flag, so code that merges or applies styles should test the flag before
 * using the values it covers.
 */
using System;

namespace Meldanix.Common.Core.Studio
{
    /// <summary>
    /// A drawing style of the designers (fill, line, text and font), with an event for each
    /// change. A member's Contains...Info flag tells whether the style sets it.
    /// </summary>
    public interface IGfxStyle
    {
        bool ContainsFillInfo { get; }

        bool ContainsFontFamilyInfo { get; }

        bool ContainsFontSizeInfo { get; }

        bool ContainsFontStyleInfo { get; }

        bool ContainsHeaderFillInfo { get; }

        bool ContainsLineInfo { get; }

        bool ContainsLineThicknessInfo { get; }

        bool ContainsTextColorInfo { get; }

        /// <summary>
        /// The four Is... font flags each have their own change event, and ContainsFontStyleInfo is
        /// named for them.
        /// </summary>
        bool IsBold { get; }

        bool IsEmpty { get; }

        bool IsItalic { get; }

        bool IsStrikethrough { get; }

        bool IsUnderline { get; }

        double FontSize { get; }

        double LineThickness { get; }

        int FillColor1 { get; }

        int FillColor2 { get; }

        int FillColor3 { get; }

        int HeaderFillColor1 { get; }

        int HeaderFillColor2 { get; }

        int HeaderFillColor3 { get; }

        int LineColor { get; }

        int TextColor { get; }

        long FillAngle { get; }

        long FillType { get; }

        long HeaderFillAngle { get; }

        long HeaderFillType { get; }

        /// <summary>
        /// ID, IsEmpty and the Contains flags are the only members with no change event of their
        /// own.
        /// </summary>
        long ID { get; }

        string FontFamily { get; }

        event EventHandler FillAngleChanged;

        event EventHandler FillColor1Changed;

        event EventHandler FillColor2Changed;

        event EventHandler FillColor3Changed;

        event EventHandler FillTypeChanged;

        event EventHandler FontFamilyChanged;

        event EventHandler FontSizeChanged;

        event EventHandler HeaderFillAngleChanged;

        event EventHandler HeaderFillColor1Changed;

        event EventHandler HeaderFillColor2Changed;

        event EventHandler HeaderFillColor3Changed;

        event EventHandler HeaderFillTypeChanged;

        event EventHandler IsBoldChanged;

        event EventHandler IsItalicChanged;

        event EventHandler IsStrikethroughChanged;

        event EventHandler IsUnderlineChanged;

        event EventHandler LineColorChanged;

        event EventHandler LineThicknessChanged;

        /// <summary>
        /// StyleChanged is the only event that is not named after a single value.
        /// </summary>
        event EventHandler StyleChanged;

        event EventHandler TextColorChanged;

        /// <summary>
        /// Copies every value of the other style into this one.
        /// </summary>
        void SetFrom(IGfxStyle styleIface);
    }
}
