#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the supported label positions for a <see 
    /// cref="Meldanix.WorkView.Components.Field"/> component.
    /// </summary>
    public enum ComponentLabelPosition
    {
        /// <summary>
        /// Starts at 1, so a zero value is not a named position.
        /// </summary>
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        LeftMiddle = 4,
        RightMiddle = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
    }
}
