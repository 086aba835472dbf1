namespace Meldanix.Unity
{
    /// <summary>
    /// Optional Image properties to pass in GetDocument, GetPages and GetPageStream methods.
    /// </summary>
    public sealed class ImageGetDocumentProperties
    {
        private int _dotsPerInch;

        /// <summary>
        /// The dots per inch to convert the Image rendition to. Only applir to Image Rendition Type.
        /// Valid values are 75, 100, 150, 200 and 300
        /// If 0, the value will be defaulted by the server.
        /// </summary>
        public int DotsPerInch
        {
            get { return _dotsPerInch; }
            set
            {
                // Only negative values are rejected; 0 means the server picks the default. The
                // setter does not enforce the 75–300 list in the summary, so any positive value
                // such as 123 is kept.
                if (value < 0)
                {
                    throw ArgumentExceptions.BelowMinimumRange("value", value, 0);
                }

                _dotsPerInch = value;
            }
        }

        /// <summary>
        /// A system overlay is applied when the Document is printed and displayed.
        /// </summary>
        public bool Overlay { get; set; }

        /// <summary>
        /// Applies an overlay to all pages.
        /// </summary>
        public bool OverlayAllPages { get; set; }

        /// <summary>
        /// Range of pages to retrieve. This property will be ignored for single page requests.
        /// </summary>
        public PageRangeSet PageRanges { get; set; }

        /// <summary>
        /// Render note annotations. Only applies to Image Rendition Type.
        /// </summary>
        public bool RenderNoteAnnotations { get; set; }

        /// <summary>
        /// Render note text on image. Only applies to Image Rendition Type.
        /// </summary>
        public bool RenderNoteText { get; set; }

        /// <summary>
        /// Instances are created only through ImageDataProvider.CreateImageGetDocumentProperties.
        /// </summary>
        internal ImageGetDocumentProperties()
        {
        }
    }
}
