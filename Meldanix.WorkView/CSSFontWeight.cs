#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// CSS Font Weight - Used for Button Styling
    /// </summary>
    public enum CSSFontWeight
    {
        /// <summary>
        /// Zero maps to Normal, so a default value gives regular weight.
        /// </summary>
        Normal = 0,
        Bold = 1,
        // The other CSS font weights and keywords the WorkView component style lists offer (120);
        // Blank is no value at all.
        Lighter = 2,
        Unset = 3,
        Inherit = 4,
        Blank = 5,

        // The names 120's components give the weights above.
        Empty = Blank,
        NotSet = Blank,
        cfwNone = Blank,
        Plain = Normal,
        cfwBold = Bold,
    }
}
