#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// CSS Border Collapse
    /// </summary>
    public enum CSSBorderCollapse
    {
        /// <summary>
        /// Zero maps to Separate, so a default or unset value renders as separate borders.
        /// </summary>
        Separate = 0,
        Collapse = 1,

        // The names 120's table component gives the values above.
        SEPARATE = Separate,
        COLLAPSE = Collapse,
    }
}
