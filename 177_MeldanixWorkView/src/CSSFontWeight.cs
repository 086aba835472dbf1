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
        Bold = 1
    }
}
