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
        Blank = 12,

        // The names 120's components give the styles above; Impact has no style above, so it takes an unused number.
        NONE = None,
        NoBorder = None,
        cbsNoBorder = None,
        NOT_SET = Blank,
        DOTTED = Dotted,
        cbsDotted = Dotted,
        DASHED = Dashed,
        cbsDashed = Dashed,
        SOLID = Solid,
        cbsSolid = Solid,
        DOUBLE = Double,
        cbsDouble = Double,
        cbsGroove = Groove,
        Impact = 13,
    }
}
