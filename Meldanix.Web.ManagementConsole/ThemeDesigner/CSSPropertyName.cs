namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    /// <summary>
    /// Specifies a CSS property name used in a Divisualizer template
    /// </summary>
    public enum CSSPropertyName
    {
        /// <summary>
        /// Represents the BackgroundColor property of a CSS style
        /// </summary>
        BackgroundColor,
        /// <summary>
        /// Represents the Border property of a CSS style
        /// </summary>
        Border,
        /// <summary>
        /// Represents the Color property pf a CSS style
        /// </summary>
        Color,
        /// <summary>
        /// Represents the Font property of a CSS style.
        /// </summary>
        Font,
        Default,
        FontColor,
    }
}
