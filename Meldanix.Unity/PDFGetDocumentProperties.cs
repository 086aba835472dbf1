using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Optional PDF properties to pass in GetDocument, GetPages and GetPageStream methods.
    /// </summary>
    public sealed class PDFGetDocumentProperties
    {
        /// <summary>
        /// Defaults to 0, the most compressed end of the 0–100 range, until it is set.
        /// </summary>
        private int _compressionQuality;

        /// <summary>
        /// A system overlay is applied when the Document is printed and displayed.
        /// </summary>
        public bool Overlay;

        /// <summary>
        /// Applies an overlay to all pages.
        /// </summary>
        public bool OverlayAllPages;

        /// <summary>
        /// Gets/Sets Compression quality value of converted PDF content streams.
        /// Minimum value is 0 (the maximum rate). Maximum value is 100 (lossless).
        /// From this interval value 85 ( JPEG ) is a good rate between quality and size.
        /// Applies to Image Rendition Type.
        /// </summary>
        public int CompressionQuality
        {
            get { return _compressionQuality; }
            set
            {
                // Both 0 and 100 are allowed. 101 or -1 throws, and the old value stays as it was.
                if (value <= 100 && value >= 0)
                {
                    _compressionQuality = value;
                }
                else
                {
                    throw ArgumentExceptions.OutOfRange("value", value, 0, 100);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [render note annotations].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [render note annotations]; otherwise, <c>false</c>.
        /// </value>
        public bool RenderNoteAnnotations { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [render note text].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [render note text]; otherwise, <c>false</c>.
        /// </value>
        public bool RenderNoteText { get; set; }

        /// <summary>
        /// Range of pages to retrieve.  This property will be ignored for single page requests.
        /// </summary>
        public PageRangeSet PageRanges;

        internal PDFGetDocumentProperties()
        {
        }
    }
}
