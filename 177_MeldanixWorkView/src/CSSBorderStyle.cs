#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// CSS Border Style - Used for Button Styling
    /// </summary>
    public enum CSSBorderStyle
    {
        /// <summary>
        /// Zero is None, so an unset value means no border style; members are plain values, not
        /// flags.
        /// </summary>
        None = 0,
        Dotted = 1,
        Dashed = 2,
        Solid = 3,
        Double = 4,
        Inset = 5,
        // The other CSS border styles and keywords the WorkView component style lists offer
        // (120); Blank is no value at all.
        Outset = 6,
        Groove = 7,
        Ridge = 8,
        Hidden = 9,
        Unset = 10,
        Inherit = 11,
        Blank = 12
    }
}
