#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// CSS Vertical Alignment - used for Button Styling
    /// </summary>
    public enum CSSVerticalAlignment
    {
        /// <summary>
        /// Zero maps to Baseline, so an unset value aligns to the baseline.
        /// </summary>
        Baseline = 0,
        Bottom = 1,
        Middle = 2,
        Top = 3,

        // The names 120's components give the alignments above, and the blank entry of their lists (no value above is blank, so it takes an unused number).
        TOP_ALIGNED = Top,
        MIDDLE_ALIGNED = Middle,
        BOTTOM_ALIGNED = Bottom,
        Empty = 4,
        NOT_SET = Empty,
    }
}
