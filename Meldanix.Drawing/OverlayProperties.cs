namespace Meldanix.Drawing
{
    /// <summary>
    /// Class that represents the overlay to be applied on the page.
    /// </summary>
    public class OverlayProperties
    {
        /// <summary>
        /// Flag to overlay.
        /// </summary>
        public bool AllowOverlay { get; set; }
        /// <summary>
        /// Whitespace that will trim each page
        /// </summary>
        public long LeftMargin { get; set; }
        /// <summary>
        /// Whitespace that will trim each page
        /// </summary>
        public long TopMargin { get; set; }
        /// <summary>
        /// Whitespace that will trim each page
        /// </summary>
        public long RightMargin { get; set; }
        /// <summary>
        /// Whitespace that will trim each page
        /// </summary>
        public long BottomMargin { get; set; }

        /// <summary>
        /// Overlay ID to be applied.
        /// </summary>
        public long OverlayID { get; set; }
    }

}
