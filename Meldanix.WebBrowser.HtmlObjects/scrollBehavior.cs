namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// An enumeration of the possible scrollBehavior values
    /// </summary>
    public enum ScrollBehavior
    {
        /// <summary>
        /// Use the web browser's default scrolling behavior
        /// </summary>
        auto,

        /// <summary>
        /// Use no animations when scrolling
        /// </summary>
        instant,

        /// <summary>
        /// Use smooth animation when scrolling
        /// </summary>
        smooth
    }
}
