namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// The position that an element's scroll wants to be in within the visible area of the scrolling box
    /// </summary>
    public enum ScrollLogicalPosition
    {
        /// <summary>
        /// scroll the element so it is aligned with the top of the scrolling box
        /// </summary>
        start,

        /// <summary>
        /// scroll the element so it is centered in the scrolling box
        /// </summary>
        center,

        /// <summary>
        /// scroll the element so it is aligned with the bottom of the scrolling box
        /// </summary>
        end,

        /// <summary>
        /// scroll the element to the nearest of the top or bottom of the scrolling box
        /// </summary>
        nearest,
    }
}
