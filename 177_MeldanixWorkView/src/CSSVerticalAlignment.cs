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
        Top = 3
    }
}
