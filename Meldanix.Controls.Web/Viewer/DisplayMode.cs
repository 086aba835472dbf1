namespace Meldanix.Controls.Web.Viewer
{
    /// <summary>
    /// Determines the display mode status on the control
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// The control will not be shown on the Document Web Viewer
        /// </summary>
        Hidden,

        /// <summary>
        /// The control will be shown on the Document Web Viewer but will not be interactive
        /// </summary>
        Informational,

        /// <summary>
        /// The control will be shown on the Document Web Viewer and will be interactive
        /// </summary>
        Interactive,

        /// <summary>
        /// The control is always shown on the Document Web Viewer and is interactive
        /// </summary>
        VisibleAlways = Interactive
    }
}
